using UnityEngine;

public class GMController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void AddGold()
    {
        // Adds 10000 gold through AccountData on every call.
        AccountData.ChangeGold(10000);
    }
   
}
