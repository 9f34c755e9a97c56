/*
 * Builds the playable circle blocks at runtime under the canvas's Levels_root object, using
 * Resources prefabs. LoadCircles asks GenerateCircle for four blocks: three single circles and one
 * three-circle block, all at ControlEngine.ThirdPosition. GenerateCircle creates the block object
 * and its SpawnBlock, then lets SpawnSingleCircle or SpawnThreeTurnCircles build the circle
 * hierarchy and fill the block's Shapes and Characters. After that it registers animation
 * receivers, applies disabled colors and refreshes the block's cached references.
 * SpawnThreeTurnCircles reuses SpawnSingleCircle in its non-direct mode, which returns a GenPair
 * instead of writing to the block.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class CircleGeneratorStatic : MonoBehaviour {

	static Dictionary<string, int> Timings;

	/// <summary>
	/// Returns the blocks in creation order; each GenerateCircle call also calls
	/// AnimationManager.Instance.FirstCircleSpawn, so that call happens four times here.
	/// </summary>
	public static List<SpawnBlock> LoadCircles() {
		// GameObject.Find only finds active objects, so this line throws if no active object named
		// Canvas exists.
		Transform Root = GameObject.Find ("Canvas").transform.FindChild ("Levels_root");
		List<SpawnBlock> res = new List<SpawnBlock>();
		res.Add(GenerateCircle(SpawnObjectType.SingleCircle, Root, ControlEngine.ThirdPosition, 1, true, 0.02f));
		res.Add(GenerateCircle(SpawnObjectType.SingleCircle, Root, ControlEngine.ThirdPosition, 1, true, 0.02f));
		res.Add(GenerateCircle(SpawnObjectType.SingleCircle, Root, ControlEngine.ThirdPosition, 1, true, 0.02f));
		res.Add(GenerateCircle(SpawnObjectType.ThreeTurnCircles, Root, ControlEngine.ThirdPosition, 1, true, 0.02f));
		return res;
		
	}

	static SpawnBlock GenerateCircle(SpawnObjectType spawnType, Transform Parent, Vector3 position, int difficulty, bool spawnBonusArea = true, float bonusAreaFill = 0.02f) {
		// The name suffix is a random integer from 0 to 999.
		GameObject blockObject = new GameObject("Spawn Block " + Random.Range(0, 1000));
		blockObject.transform.SetParent(Parent, true);
		blockObject.transform.localPosition = position;
		blockObject.transform.localEulerAngles = Vector3.zero;
		blockObject.transform.localScale = Vector3.one;
		SpawnBlock block = blockObject.AddComponent<SpawnBlock>();
		// This first call runs while Shapes is still null, so it only caches ItsTransform; the
		// call at the end of the method fills the SingleCircle caches once Shapes and Characters
		// exist.
		block.Constructor();
		block.CurrentTurn = 1;
		// For any other spawn type no circles are built, and the block keeps null Shapes and its
		// default Type.
		switch(spawnType) {
		// With direct true, SpawnSingleCircle returns the SpawnBlock already on blockObject, so
		// this cast holds.
		case (SpawnObjectType.SingleCircle): block = (SpawnBlock)SpawnSingleCircle(Vector3.zero, difficulty, blockObject, true, spawnBonusArea, bonusAreaFill); 
			block.Type = SpawnObjectType.SingleCircle; break;
		case (SpawnObjectType.ThreeTurnCircles): block = SpawnThreeTurnCircles(Vector3.zero, blockObject);
			block.TurnCount = 3; block.Type = SpawnObjectType.ThreeTurnCircles; break;
		}
		// Unity's Vector3 == tolerates tiny differences when matching the position to a slot; any
		// position that matches none of the four falls back to Third.
		if(position == ControlEngine.ZeroPosition) { block.PositionID = SpawnBlock.SBPosition.Zero; }
		else if(position == ControlEngine.FirstPosition) { block.PositionID = SpawnBlock.SBPosition.First; }
		else if(position == ControlEngine.SecondPosition) { block.PositionID = SpawnBlock.SBPosition.Second; }
		else if(position == ControlEngine.ThirdPosition) { block.PositionID = SpawnBlock.SBPosition.Third; }
		else block.PositionID = SpawnBlock.SBPosition.Third;
		// Receivers created in SpawnSingleCircle set ManualRegistration, so they are registered
		// here, once the full hierarchy exists and before FirstCircleSpawn is called; the true
		// argument includes inactive children.
		AnimationCallReceiver[] arcs = blockObject.GetComponentsInChildren<AnimationCallReceiver>(true);
		for(int i=0; i<arcs.Length; i++) { arcs[i].Register(); }
		// Each direct child of the block is a circle root: one for SingleCircle, three for
		// ThreeTurnCircles.
		for(int i=0; i<blockObject.transform.childCount; i++) {
			LoadDisabledColors(blockObject.transform.GetChild(i));
		}
		AnimationManager.Instance.FirstCircleSpawn();
		// Second pass: Shapes and Characters are now set, so for SingleCircle this caches the
		// green area, its Image and the bonus area.
		block.Constructor();
		return block;
	}
	

	
	/// <summary>
	/// Builds circleParent &gt; circle &gt; line, background, green area, optional bonus area,
	/// character. SpawnBlock reads this layout by index: Shapes[i].GetChild(0) is the circle and
	/// its child 2 is the green area, so the order of these instantiations matters. With direct
	/// true, it writes the circle into blockObject's SpawnBlock and returns that block. With direct
	/// false, it scales the circle root to 0.45 and returns a GenPair, leaving the block untouched.
	/// </summary>
	static object SpawnSingleCircle(Vector3 position, int difficulty, GameObject blockObject, bool direct = true, bool SpawnBonusArea = true, float bonusAreaFill = 0.02f) {
		GameObject circleParent = new GameObject("Circle_root " + Random.Range(0, 1000));
		circleParent.AddComponent<RectTransform>();
		circleParent.transform.SetParent(blockObject.transform, true);
		circleParent.transform.localPosition = position;
		circleParent.transform.localEulerAngles = Vector3.zero;
		if(direct) circleParent.transform.localScale = Vector3.one;
		else circleParent.transform.localScale = new Vector3(0.45f, 0.45f, 0.45f);
		GameObject circle = new GameObject("Circle " + Random.Range(0, 1000));
		circle.AddComponent<RectTransform>();
		AnimationCallReceiver arc = circle.AddComponent<AnimationCallReceiver>();
		arc.Subscription = SubscriptionType.OnFirstCircleSpawn;
		arc.AnimationName = "Circle_fade_in";
		arc.ManualRegistration = true;
		Animator anim = circle.AddComponent<Animator>();
		anim.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Controllers/TextTransitionAnimator");
		Transform circle_tr = circle.transform;
		circle_tr.SetParent(circleParent.transform, true);
		circle_tr.localPosition = Vector3.zero;
		circle_tr.localScale = Vector3.one;

		GameObject CircleLine = (GameObject)Object.Instantiate(Resources.Load("ConnectionLine"));
		// Removing the (Clone) suffix keeps each instance name equal to its prefab name, which
		// later lookups by name depend on.
		CircleLine.name = CircleLine.name.Replace("(Clone)", string.Empty);
		Transform circle_line_tr = CircleLine.transform;
		circle_line_tr.SetParent(circle_tr, true);
		circle_line_tr.localPosition = Vector3.zero;
		circle_line_tr.localEulerAngles = Vector3.zero;
		circle_line_tr.localScale = Vector3.one;

		GameObject CircleBackground = (GameObject)Object.Instantiate(Resources.Load("CircleBackgrounds/Background_blue"));
		CircleBackground.name = CircleBackground.name.Replace("(Clone)", string.Empty);
		Transform circle_background_tr = CircleBackground.transform;
		circle_background_tr.SetParent(circle_tr, true);
		circle_background_tr.localPosition = Vector3.zero;
		circle_background_tr.localEulerAngles = Vector3.zero;
		circle_background_tr.localScale = Vector3.one;

		GameObject GreenArea = (GameObject)Object.Instantiate(Resources.Load("GreenAreaPrefabs/On_area_default"));
		GreenArea.name = GreenArea.name.Replace("(Clone)", string.Empty);
		Transform greenAreaTr = GreenArea.transform;
		greenAreaTr.SetParent(circle_tr, true);
		greenAreaTr.localPosition = Vector3.zero;
		// The green area starts at a random rotation between 0 and 360 degrees around z.
		greenAreaTr.localEulerAngles = new Vector3(0, 0, Random.Range(0f, 360f));
		greenAreaTr.localScale = Vector3.one;
		// Fill shrinks by 10% per difficulty level, giving 0.9^difficulty: 1 gives 0.9, 2 gives
		// 0.81, and 0 or a negative value leaves the full fill of 1.
		float fillAmount = 1f;
		for(int i=0; i<difficulty; i++) { fillAmount *= 0.9f; }
		greenAreaTr.GetChild(0).GetComponent<Image>().fillAmount = fillAmount;

		if(SpawnBonusArea) {
			GameObject BonusArea = (GameObject)Object.Instantiate(Resources.Load("GreenAreaPrefabs/BonusArea"));
			// SpawnBlock finds this object with FindChild("BonusArea"), which only works with the
			// suffix removed.
			BonusArea.name = BonusArea.name.Replace("(Clone)", string.Empty);
			Transform greenBonusAreaTr = BonusArea.transform;
			greenBonusAreaTr.SetParent(circle_tr, true);
			greenBonusAreaTr.localPosition = Vector3.zero;
			// The bonus area goes to a random angle between the green area's z and z +
			// z*fillAmount. Example: z = 100 with fill 0.9 gives the range 100 to 190. With z =
			// 200 the upper bound 380 reaches 360, so the bonus area takes the green area's angle
			// exactly.
			if(greenAreaTr.localEulerAngles.z + (greenAreaTr.localEulerAngles.z * fillAmount) < 360) {
				greenBonusAreaTr.localEulerAngles = new Vector3(0, 0, Random.Range(greenAreaTr.localEulerAngles.z, greenAreaTr.localEulerAngles.z + (greenAreaTr.localEulerAngles.z * fillAmount)) );
			}
			else {
				greenBonusAreaTr.localEulerAngles = new Vector3(0, 0, greenAreaTr.localEulerAngles.z);
			}
			greenBonusAreaTr.localScale = Vector3.one;
			// The bonus area's own image fill, 0.02 by default, is set apart from the green area
			// fill.
			greenBonusAreaTr.GetChild(0).GetComponent<Image>().fillAmount = bonusAreaFill;
		}

		GameObject Character = (GameObject)Object.Instantiate(Resources.Load("Character"));
		Character.name = Character.name.Replace("(Clone)", string.Empty);
		Transform characterTransform = Character.transform;
		characterTransform.SetParent(circle_tr, true);
		characterTransform.localPosition = Vector3.zero;
		characterTransform.localEulerAngles = Vector3.zero;
		characterTransform.localScale = new Vector3(10, 10, 10);
		// From here characterTransform points at Character_rotate, and that is the transform
		// stored in Characters or in the GenPair.
		characterTransform = characterTransform.FindChild("Character_rotate");
		characterTransform.FindChild("Active").Translate(new Vector3(0, -10.68f, 1), Space.Self);
		// Active is put back at the prefab's stored local position, read from the loaded asset
		// rather than from the instance.
		characterTransform.FindChild("Active").localPosition = Resources.Load<GameObject>("Character").transform.FindChild("Character_rotate").FindChild("Active").localPosition;
		GameObject CharacterBody = (GameObject)Object.Instantiate(GameManager.Instance.CharacterResource);
		CharacterBody.name = CharacterBody.name.Replace("(Clone)", string.Empty);
		Transform CharacterBodyTransform = CharacterBody.transform;
		// The body sits under Character_rotate's first child, which SpawnBlock.ResetCharacter
		// turns back to zero rotation for single circles. SetParent keeps world position here, so
		// scale and position are set explicitly afterwards.
		CharacterBodyTransform.SetParent(characterTransform.GetChild(0));
		CharacterBodyTransform.localScale = GameManager.Instance.CharacterResource.transform.localScale;
		CharacterBodyTransform.localPosition = Vector3.zero;

		if(direct) {
			SpawnBlock block = blockObject.GetComponent<SpawnBlock>();
			block.TurnCount = 1;
			block.Shapes = new Transform[] { circleParent.transform };
			block.Characters = new Transform[] { characterTransform };
			return block;
		} else {
			return new GenPair(characterTransform, circleParent.transform);
		}

	}

	static SpawnBlock SpawnThreeTurnCircles(Vector3 position, GameObject blockObject) {
		// Builds three circles at x offsets -130, 0 and +130 from position, each at difficulty 2
		// (fill 0.81), scaled to 0.45 and given a 0.02 bonus area by default.
		GenPair c1 = (GenPair)SpawnSingleCircle(position - new Vector3(130, 0, 0), 2, blockObject, false), 
				c2 = (GenPair)SpawnSingleCircle(position, 2, blockObject, false),
				c3 = (GenPair)SpawnSingleCircle(position + new Vector3(130, 0, 0), 2, blockObject, false);
		Transform[] circles = new Transform[] { c1.circle, c2.circle, c3.circle };
		Transform[] characters = new Transform[] {c1.character, c2.character, c3.character};

		SpawnBlock block = blockObject.GetComponent<SpawnBlock>();
		block.TurnCount = 3;
		block.Shapes = circles;
		block.Characters = characters;
		return block;
	}

	/// <summary>
	/// Recolors every Image under one circle root, inactive ones included, by GameObject name. The
	/// off background, border and active area take colors from the current ColorResource. Line,
	/// Center and Active become fully transparent, and images with any other name keep their color.
	/// </summary>
	static void LoadDisabledColors(Transform circle_root) {
		Image[] circles = circle_root.GetComponentsInChildren<Image>(true);

		for(int i=0; i<circles.Length; i++) {
			if(circles[i] != null) {
				ColorResource res = GameManager.Instance.CurrentColorResource;
				switch(circles[i].gameObject.name) {
				case("Off_background"): circles[i].color = res.DisabledCircleBackgroundColor; break;
				case("Off"): circles[i].color = res.DisabledCircleBackgroundBorder; break;
				case("On_blue_children"): circles[i].color = res.DisabledCircleActiveArea; break;
				case("Line"): circles[i].color = new Color32(0, 0, 0, 0); break;
				case("Center"): circles[i].color = new Color32(0, 0, 0, 0); break;
				case("Active"): circles[i].color = new Color32(0, 0, 0, 0); break;
				}
			}
		}
	}
}
