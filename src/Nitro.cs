using UnityEngine;

public class Nitro : MonoBehaviour
{
    public bool nitro; //on while the nitro is active

    void Awake()
    {
        // Each press of the nitro button flips the state, so two presses turn it off.
        GameGUI.RegisterP("nitro", Switch);
    }
    void Switch(object[] o)
    {
        nitro = !nitro;
    }
}
