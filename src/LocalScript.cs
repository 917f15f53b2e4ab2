/*
 * Switches UI text between two languages by toggling paired objects. When Sys.Language is 0,
 * TextRu entries are shown and TextEn entries hidden, and any other value does the reverse. Start
 * applies this once, and Update reapplies it through Localication only when Sys.Language changes.
 */
using UnityEngine;

public class LocalScript : MonoBehaviour
{
    public SystemScript Sys;
    public int Lang;
    public GameObject[] TextEn;
    public GameObject[] TextRu;

    // Start is called before the first frame update
    public void Start()
    {
        Lang = Sys.Language;
        // The arrays are paired by index, but each loop counts only one array, so both arrays need
        // the same length.
        if(Lang == 0)
        {
            for(int i = 0; i < TextEn.Length; i++)
            {
                TextEn[i].SetActive(false);
                TextRu[i].SetActive(true);
            }
            
        }
        else
        {
            for (int i = 0; i < TextRu.Length; i++)
            {
                TextRu[i].SetActive(false);
                TextEn[i].SetActive(true);
            }
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (Sys.Language != Lang)
        {
            Lang = Sys.Language;
            Localication();
        }
    }

    public void Localication()
    {
        if (Lang == 0)
        {
            for (int i = 0; i < TextEn.Length; i++)
            {
                TextEn[i].SetActive(false);
                TextRu[i].SetActive(true);
            }

        }
        else
        {
            for (int i = 0; i < TextRu.Length; i++)
            {
                TextRu[i].SetActive(false);
                TextEn[i].SetActive(true);
            }
        }
    }
}
