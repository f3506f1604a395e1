/*
 * Holds the player's current weapon object; the level sets it, and the host can change it.
 */
using UnityEngine;

public class playerShoot : MonoBehaviour {
	public GameObject currentWeapon;
}
