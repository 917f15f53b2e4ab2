using UnityEngine;

public class PointTraficScript : MonoBehaviour
{
    public Transform[] PositionPath;
    public GameObject PathChildren;
    public int NumberOfPath;
    public int PathNumber;
    int PathLength;

    // Start is called before the first frame update
    public void Start()
    {
        // PositionPath must already have at least as many slots as PathChildren has children;
        // waypoints fill in child order.
        for (int i = 0; i < PathChildren.transform.childCount; i++)
        {
            PositionPath[i] = PathChildren.transform.GetChild(i);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.GetComponent<TraficCar>() != null)//если сталкиваемся с машиной
        {
            // Only the car whose carNumber equals PathNumber moves this point on; other cars pass
            // through it.
            if(PathNumber == other.gameObject.GetComponent<TraficCar>().carNumber)//проверяем ей ли принадлежит данный путь
            {
                NumberOfPath++;
                if (NumberOfPath == PositionPath.Length)
                {
                    NumberOfPath = 0;
                }
                // Empty slots send the point back to the first waypoint, e.g. 4 children in a
                // 6-slot array cycle through 0..3.
                if (PositionPath[NumberOfPath] == null)
                {
                    NumberOfPath = 0;
                }
                gameObject.transform.position = PositionPath[NumberOfPath].transform.position;//меняем путь на следующий
            }
        }
    }
}
