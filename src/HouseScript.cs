/*
 * Holds a reference to the SystemScript settings object and defines no behaviour.
 */
using UnityEngine;

public class HouseScript : MonoBehaviour
{
    public SystemScript Sys;
}
