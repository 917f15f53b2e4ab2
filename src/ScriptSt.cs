using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
/// <summary>
/// Shows the advert on start, then switches to the menu scene once Timer runs out.
/// </summary>
public class ScriptSt : MonoBehaviour
{
    public GameObject Ad;
    public float Timer = 2f;
    // Use this for initialization
    public void Start()
    {

        Instantiate(Ad);
      
    }

    // Update is called once per frame
    public void Update()
    {

        // Counts down in seconds, so the default 2 means about two seconds.
        Timer -= Time.deltaTime;

        if (Timer <= 0)
            SceneManager.LoadScene("Scene_menu");
    }
}
