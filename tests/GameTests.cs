using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : SceneTest
{
    [Fact]
    public void TruckInTheParkingLotOpensTheAutoParkingMenuOnlyInGame()
    {
        foreach (var (lotName, inGame) in new[] { ("Parking Lot Collider", true), ("Other Collider", true), ("Parking Lot Collider", false) })
        {
            StandIn.Clear();
            GameController game = GameScene.Game();
            GameScene.ParkingLot(new Vector3(0, 0, 20)).name = lotName;
            GameScene.Truck(Vector3.zero, 10);
            Run(GameScene.FrameTime);
            GameController.inGame = inGame;
            Run(2);
            Assert.Equal(lotName == "Parking Lot Collider" && inGame, game.menuAutoParking.activeSelf);
        }
    }

    [Fact]
    public void OfferButtonHidesOnlyForThePackallPurchase()
    {
        GameObject button = GameScene.OfferButton();
        Run(GameScene.FrameTime);
        TGTools.Billing.ReportPurchase("removeads");
        Assert.True(button.activeSelf);
        TGTools.Billing.ReportPurchase("packall");
        Assert.False(button.activeSelf);
    }

    [Fact]
    public void CityTableListsTheCitiesByNameWithTheNearestFirst()
    {
        CityDistanceCalculator calculator = GameScene.Cities();
        Run(GameScene.FrameTime);
        Assert.False(calculator.Execute);
        Run(5);

        string[] names = calculator.cityDistances.Select(c => c.city).ToArray();
        Assert.Equal(new[] { "BERLIN", "GRAZ", "MILAN", "MUNICH", "NUREMBERG", "PARIS", "PRAGUE", "SALZBURGH", "VENICE", "VIENNA", "ZURICH" }, names);
        foreach (CityDistanceCalculator.CityDistance city in calculator.cityDistances)
        {
            Vector3 from = GameObject.Find(city.city).transform.position;
            float[] distances = city.distance.Select(d => d.distance).ToArray();
            Assert.Equal(10, distances.Length);
            Assert.Equal(distances.OrderBy(d => d), distances);
            Assert.All(city.distance, d => Assert.Equal(Vector3.Distance(from, GameObject.Find(d.target).transform.position), d.distance));
        }
        Assert.Equal(calculator.cityDistances.Min(c => c.distance[0].distance), calculator.smallestDistance.distance[0].distance);
        Assert.Equal("MUNICH", calculator.smallestDistance.city);
        Assert.Equal("SALZBURGH", calculator.smallestDistance.distance[0].target);
    }
}
