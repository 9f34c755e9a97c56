/*
 * Keeps the state of one spawned circle block: its type, circle roots, characters, turn counters
 * and PositionID slot. For single circles it also caches references to the green area and bonus
 * area. Only SingleCircle blocks fill these caches, through the constructor or either Constructor
 * method, and the caches must be filled before ResetActiveArea, SetBonusArea or ResetBonusArea
 * runs on a single circle. ThreeTurnCircles blocks look up each circle's children on demand. All
 * lookups assume the layout built by CircleGeneratorStatic: Shapes[i] child 0 is the circle, its
 * child 2 is the green area, and its child named BonusArea is the bonus area.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class SpawnBlock : MonoBehaviour 
{
	public enum SBPosition { Destroy, Zero, First, Second, Third, }

	public SpawnObjectType Type;
	public Transform[] Shapes;
	public Transform[] Characters;

	public Transform circleTransform;
	public Transform characterTransform;

	SBPosition _positionID;

	public Vector3 StartPosition;
	public float StartTime;
	public Transform ItsTransform;
	private Transform ActiveAreaTransform;
	private Image ActiveAreaImage;

	private GameObject BonusAreaObject;
	private Transform BonusAreaTransform;
	private Image BonusAreaImage;

	/// <summary>
	/// The generator sets TurnCount to 1 for single circles and 3 for ThreeTurnCircles; CurrentTurn
	/// starts at 1.
	/// </summary>
	public int TurnCount = 1;
	public int CurrentTurn = 1;

	public SpawnBlock(SpawnObjectType type, Transform[] shapes, Transform[] characters, int turnCount) {
		Type = type;
		Shapes = shapes;
		Characters = characters;
		TurnCount = turnCount;
		ItsTransform = transform;
		if(Type == SpawnObjectType.SingleCircle) {
			circleTransform = Shapes[0];
			characterTransform = Characters[0];
			ActiveAreaTransform = circleTransform.GetChild(0).GetChild(2);
			ActiveAreaImage = ActiveAreaTransform.GetChild(0).GetComponent<Image>();
			BonusAreaTransform = circleTransform.GetChild(0).FindChild("BonusArea");
			BonusAreaObject = BonusAreaTransform.gameObject;
			BonusAreaImage = BonusAreaTransform.GetChild(0).GetComponent<Image>();
		}
	}

	public SBPosition PositionID {
		get { return _positionID; }
		set { _positionID = value; }
	}

	/// <summary>
	/// For SingleCircle this reads index 0 of shapes and characters without a check, so both must
	/// be non-empty.
	/// </summary>
	public void Constructor(SpawnObjectType type, Transform[] shapes, Transform[] characters, int turnCount) {
		Type = type;
		Shapes = shapes;
		Characters = characters;
		TurnCount = turnCount;
		ItsTransform = transform;
		if(Type == SpawnObjectType.SingleCircle) {
			circleTransform = Shapes[0];
			characterTransform = Characters[0];
			ActiveAreaTransform = circleTransform.GetChild(0).GetChild(2);
			ActiveAreaImage = ActiveAreaTransform.GetChild(0).GetComponent<Image>();
			BonusAreaTransform = circleTransform.GetChild(0).FindChild("BonusArea");
			BonusAreaObject = BonusAreaTransform.gameObject;
			BonusAreaImage = BonusAreaTransform.GetChild(0).GetComponent<Image>();
		}
	}
	
	/// <summary>
	/// When either array is still null, only ItsTransform is set; GenerateCircle's first call
	/// relies on this.
	/// </summary>
	public void Constructor() {
		ItsTransform = transform;
		if(Type == SpawnObjectType.SingleCircle && Shapes != null && Characters != null) {
			circleTransform = Shapes[0];
			characterTransform = Characters[0];
			ActiveAreaTransform = circleTransform.GetChild(0).GetChild(2);
			ActiveAreaImage = ActiveAreaTransform.GetChild(0).GetComponent<Image>();
			BonusAreaTransform = circleTransform.GetChild(0).FindChild("BonusArea");
			BonusAreaObject = BonusAreaTransform.gameObject;
			BonusAreaImage = BonusAreaTransform.GetChild(0).GetComponent<Image>();
		}
	}
	
	/// <summary>
	/// Single circle: new random rotation from 0 to 360 and fill 0.9^difficulty, so difficulty 3
	/// gives 0.729. Three-turn block: restarts at turn 1 and only rotates each green area, keeping
	/// its fill.
	/// </summary>
	public void ResetActiveArea(int difficulty) {
		if(Type == SpawnObjectType.SingleCircle) {
			ActiveAreaTransform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
			float fillAmount = 1f;
			for(int i=0; i<difficulty; i++) { fillAmount *= 0.9f; }
			ActiveAreaImage.fillAmount = fillAmount;
		}
		if(Type == SpawnObjectType.ThreeTurnCircles) {
			CurrentTurn = 1;
			for(int i=0; i<Shapes.Length; i++) {
				Transform ActiveAreaTransform = Shapes[i].GetChild(0).GetChild(2);
				ActiveAreaTransform.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
			}
		}
	}

	public void SetBonusArea(bool enabled) {
		if(Type == SpawnObjectType.SingleCircle) {
			BonusAreaObject.SetActive(enabled);
		}
	}

	/// <summary>
	/// activeInHierarchy is also false when a parent is inactive; types other than SingleCircle
	/// always report true.
	/// </summary>
	public bool IsBonusActive() {
		if(Type == SpawnObjectType.SingleCircle) {
			return BonusAreaObject.activeInHierarchy;
		}
		return true;
	}

	/// <summary>
	/// Places the bonus area at a random angle between the green area's z and z*(1+fillAmount);
	/// with the default 0.02 and z = 90 that is 90 to 91.8. If the upper bound reaches 360 (z = 355
	/// gives 362.1), the bonus area takes the green area's angle. fillAmount only widens the angle
	/// range here; the bonus image fill is not changed.
	/// </summary>
	public void ResetBonusArea(float fillAmount = 0.02f) {
		if(Type == SpawnObjectType.SingleCircle) {
			float newEulerAngle = 0;
			if(ActiveAreaTransform.localEulerAngles.z + (ActiveAreaTransform.localEulerAngles.z * fillAmount) < 360) {
				newEulerAngle = Random.Range(ActiveAreaTransform.localEulerAngles.z, ActiveAreaTransform.localEulerAngles.z + (ActiveAreaTransform.localEulerAngles.z * fillAmount));
			}
			else {
				newEulerAngle = ActiveAreaTransform.localEulerAngles.z;
			}
			BonusAreaTransform.localEulerAngles = new Vector3(0, 0, newEulerAngle);
		}
		else if(Type == SpawnObjectType.ThreeTurnCircles) {
			for(int i=0; i<Shapes.Length; i++) {
				Transform ActiveAreaTransform = Shapes[i].GetChild(0).GetChild(2);
				Transform BonusAreaTransform = Shapes[i].GetChild(0).FindChild("BonusArea");
				float newEulerAngle = 0;
				if(ActiveAreaTransform.localEulerAngles.z + (ActiveAreaTransform.localEulerAngles.z * fillAmount) < 360) {
					newEulerAngle = Random.Range(ActiveAreaTransform.localEulerAngles.z, ActiveAreaTransform.localEulerAngles.z + (ActiveAreaTransform.localEulerAngles.z * fillAmount));
				}
				else {
					newEulerAngle = ActiveAreaTransform.localEulerAngles.z;
				}
				BonusAreaTransform.localEulerAngles = new Vector3(0, 0, newEulerAngle);
			}
		}
	}

	/// <summary>
	/// Returns each character's animation receivers to a start state. Each receiver briefly plays
	/// Default and then gets its animation name back. Objects tied to the three named animations
	/// also get their pose or alpha set directly.
	/// </summary>
	public void ResetCharacter() {
		if(Type == SpawnObjectType.SingleCircle) {
			if(characterTransform != null) {
				// For single circles, the first child of Character_rotate, which holds the body,
				// is also turned back to zero rotation.
				characterTransform.GetChild(0).localEulerAngles = Vector3.zero;
				List<AnimationCallReceiver> receivers = characterTransform.GetComponentsInChildren<AnimationCallReceiver>(true).ToList();
				for(int i=0; i<receivers.Count; i++) {
					AnimationCallReceiver arc = receivers[i];
					if(arc != null) {
						string oldName = arc.AnimationName;
						// The name is swapped only for the PlayAnimation call, so AnimationName is
						// unchanged afterwards.
						arc.AnimationName = "Default";
						arc.PlayAnimation();
						arc.AnimationName = oldName;

						if(arc.AnimationName == "Character_fade_to_right") {
							arc.transform.localPosition = Vector3.zero;
							arc.transform.localEulerAngles = Vector3.zero;
						}
						else if(arc.AnimationName == "Fade_from_transparent") {
							Image im = arc.GetComponent<Image>();
							Color color = im.color;
							color.a = 0;
							im.color = color;
						}
						else if(arc.AnimationName == "Fade_to_transparent") {
							Image im = arc.GetComponent<Image>();
							Color color = im.color;
							color.a = 1;
							im.color = color;
						}
					}
				}
			}
		}
		else if(Type == SpawnObjectType.ThreeTurnCircles) {
			// Applies the same receiver reset to each of the three characters.
			for(int i=0; i<Characters.Length; i++) {
				Transform characterTransform = Characters[i];
				List<AnimationCallReceiver> receivers = characterTransform.GetComponentsInChildren<AnimationCallReceiver>(true).ToList();
				for(int j=0; j<receivers.Count; j++) {
					AnimationCallReceiver arc = receivers[j];
					if(arc != null) {
						string oldName = arc.AnimationName;
						arc.AnimationName = "Default";
						arc.PlayAnimation();
						arc.AnimationName = oldName;
						
						if(arc.AnimationName == "Character_fade_to_right") {
							arc.transform.localPosition = Vector3.zero;
							arc.transform.localEulerAngles = Vector3.zero;
						}
						else if(arc.AnimationName == "Fade_from_transparent") {
							Image im = arc.GetComponent<Image>();
							Color color = im.color;
							color.a = 0;
							im.color = color;
						}
						else if(arc.AnimationName == "Fade_to_transparent") {
							Image im = arc.GetComponent<Image>();
							Color color = im.color;
							color.a = 1;
							im.color = color;
						}
					}
				}
			}
		}
	}
}
