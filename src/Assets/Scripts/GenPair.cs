/*
 * Holds the character and circle root transforms that SpawnSingleCircle returns in non-direct
 * mode.
 */
using UnityEngine;

public class GenPair {
	public Transform character;
	public Transform circle;
	public GenPair(Transform character, Transform circle) {
		this.character = character;
		this.circle = circle;
	}
}
