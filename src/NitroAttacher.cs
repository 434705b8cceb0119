using UnityEngine;

public class NitroAttacher : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
