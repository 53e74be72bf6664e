using UnityEngine;

/// <summary>
/// Loads the end credits scene as soon as any Player enters the trigger.
/// </summary>
public class triggerCredit : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }


    void OnTriggerEnter(Collider _col)
    {
        if (_col.tag == "Player")
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("GeneriqueFin");
        }

    }

}
