/*
 * Counts the player, vehicle and car colliders inside this trigger, ignoring objects tagged
 * Terrain or Point, and reports whether the space is free. Enter raises the count and exit lowers
 * it; isFree turns true again only when the count falls back to zero.
 */
using UnityEngine;

public class CheckCollisionScript : MonoBehaviour {

    public int AmountObjects; // Количество столкновений.

    public bool isCollide; // Говорит о факте столкновения.
    public bool isFree = true; // Свободно ли место (нет пересекающихся объектов).

    public void OnTriggerEnter (Collider other) {

        if (other.gameObject.tag != "Terrain" && other.gameObject.tag != "Point") {

            // GetComponentInParent is tested as a bool, so any collider under an object with that
            // engine script counts.
            if (other.gameObject.tag == "Player" || other.gameObject.tag == "Vehicle" || other.gameObject.GetComponent<TraficCar> () != null || other.gameObject.GetComponentInParent<СarEngineScript> ()) {
                isCollide = true;
                AmountObjects++;
                isFree = false;
            }
        }
    }
    public void OnTriggerStay (Collider other) {
        if (other.gameObject.tag != "Terrain" && other.gameObject.tag != "Point") {
            // Stay runs each physics step while a collider is inside, so it sets isCollide again
            // after an exit by some other object.
            if (other.gameObject.tag == "Player" || other.gameObject.GetComponent<TraficCar> () != null || other.gameObject.GetComponentInParent<СarEngineScript> ()) {
                isCollide = true;
                isFree = false;
            }
        }
    }
    public void OnTriggerExit (Collider other) {
        if (other.gameObject.tag != "Terrain" && other.gameObject.tag != "Point") {
            if (other.gameObject.tag == "Player" || other.gameObject.tag == "Vehicle" || other.gameObject.GetComponent<TraficCar> () != null || other.gameObject.GetComponentInParent<СarEngineScript> ()) {
                isCollide = false;
                // Example: two cars enter and the count is 2; one leaves, so isCollide clears but
                // isFree stays false; the second leaves and isFree becomes true.
                AmountObjects--;
                if (AmountObjects == 0) {
                    isFree = true;
                }
                else {
                    isFree = false;
                }
            }
        }
    }
}
