using UnityEngine;

/// <summary>
/// The game scene's controller. inGame is true once the scene has started.
/// </summary>
public class GameController : MonoBehaviour
{
    public static bool inGame;

    public GameObject menuAutoParking;

    // Start is called before the first frame update
    void Start()
    {
        inGame = true;
    }

    public void ShowMenuAutoParking()
    {
        menuAutoParking.SetActive(true);
    }
}
