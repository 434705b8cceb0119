/// <summary>
/// A vehicle that a traffic car's front sensor touches. The car waits while any of its entries is responsible.
/// </summary>
[System.Serializable]
public class CarCollision
{
    public string otherName;
    public bool responsible;
}
