using UnityEngine;

/// <summary>
/// On the car: the player gets in, hidden, and the car takes the stick; getting out puts the man
/// back beside the car as the player.
/// </summary>
public class Interactable : MonoBehaviour
{
    public void Interact()
    {
        GameManager.GetPlayer().SetActive(false);
        GetComponent<PInput>().ui = true;
        GameManager.SetPlayer(gameObject);
    }
    public void Binteract(GameObject man)
    {
        man.transform.position = transform.position - transform.right * 2.5f;
        man.SetActive(true);
        GetComponent<PInput>().ui = false;
        GameManager.SetPlayer(man);
    }
}
