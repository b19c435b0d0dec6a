/*
 * Places a tutorial hint. PositionSetting reads the current tutorial type from NavigationManager
 * and picks the arrow position, arrow kind, bubble position and NPC portrait for it.
 * TutorialSetting then spawns the bubble and arrow. The bubble receives the tutorial type so
 * BubbleManage can show the matching localized text. OnEnable must run before PositionSetting,
 * because it caches the NavigationManager.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialManager : MonoBehaviour
{

	public string tutorialName;

	public string arrObjType;


	public int npcNum;

	public GameObject arrObject_top;
	public GameObject arrObject_bottom;
	public GameObject arrObject_right;

	public GameObject bubbleObject;
	
	public UISprite npcSprite;

	public float arrPositionX;
	public float arrPositionY;

	public float bubblePositionX;
	public float bubblePositionY;

	/// <summary>
	/// The most recently spawned arrow and bubble.
	/// </summary>
	GameObject nowArrObject;
	GameObject nowBubbleObject;

	public GameObject gridObject;
	public GameObject gridObject2;

	NavigationManager navigationManagerScript;

	void OnEnable()
	{

		navigationManagerScript = GameObject.Find("NavigationManager").GetComponent<NavigationManager>();
	}

	/// <summary>
	/// An unmatched tutorial name leaves the previous field values in place, whether they came from
	/// the inspector or an earlier call.
	/// </summary>
	public void PositionSetting()
	{

		tutorialName = navigationManagerScript.tutorialType;


		if (tutorialName == "tuto_evo") 
		{
			arrPositionX = 0.1f;
			arrPositionY = 0.1f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.65f;

			// tuto_evo is the only case with no arrow.
			arrObjType = "none";

			// npcNum selects the portrait; for example, 2 gives "tuto_cha2".
			npcNum = 2;
		}

		 else if (tutorialName == "tuto_team") 
		{
			arrPositionX = -0.3f;
			arrPositionY = 0.19f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.65f;

			arrObjType = "top";

			npcNum = 1;
		} 
		
		else if (tutorialName == "tuto_spawn") 
		{
			arrPositionX = 0.4f;
			arrPositionY = -0.72f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.65f;

			arrObjType = "bottom";

			npcNum = 3;
		 }

		else if (tutorialName == "tuto_ninjadungeon") 
		{

			arrPositionX = 0.5f;
			arrPositionY = 0.11f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.65f;

			arrObjType = "top";

			npcNum = 1;

		}

		else if (tutorialName == "tuto_soulinven") 
		{

			arrPositionX = 0.18f;
			arrPositionY = -0.72f;

			bubblePositionX = -0.1f;
			// The soul inventory, soul attach and skill cases put the bubble at y -0.5; the others
			// use -0.65.
			bubblePositionY = -0.5f;

			arrObjType = "bottom";
			npcNum = 1;
		}

		else if (tutorialName == "tuto_soulattach") 
		{

			arrPositionX = -0.3f;
			arrPositionY = -0.72f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.5f;

			arrObjType = "bottom";
			npcNum = 2;
		}

		else if (tutorialName == "tuto_soulbt") 
		{

			arrPositionX = -0.3f;
			arrPositionY = 0.15f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.65f;

			arrObjType = "top";
			npcNum = 3;
		}
		else if (tutorialName == "tuto_skill") 
		{

			arrPositionX = -0.03f;
			arrPositionY = -0.72f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.5f;

			arrObjType = "bottom";
			npcNum = 2;
		}
		else if (tutorialName == "tuto_magic") 
		{

			arrPositionX = -0.05f;
			arrPositionY = 0.19f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.65f;

			arrObjType = "top";
			npcNum = 1;
		}

		else if (tutorialName == "tuto_speed") 
		{

			arrPositionX = 0.52f;
			arrPositionY = 0.74f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.65f;

			arrObjType = "top";
			npcNum = 3;
		}
		else if (tutorialName == "tuto_heroskill") 
		{

			arrPositionX = -0.4f;
			arrPositionY = 0.74f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.65f;

			arrObjType = "top";
			npcNum = 1;
		}
		else if (tutorialName == "tuto_dontevo") 
		{

			arrPositionX = -0.3f;
			arrPositionY = -0.25f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.65f;

			arrObjType = "top";
			npcNum = 3;
		}
		else if (tutorialName == "tuto_deleteninja") 
		{

			arrPositionX = 0.3f;
			arrPositionY = -0.25f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.65f;

			arrObjType = "top";
			npcNum = 2;
		}
		else if (tutorialName == "tuto_menu") 
		{

			arrPositionX = 0.52f;
			arrPositionY = 0.83f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.65f;

			arrObjType = "top";
			npcNum = 3;
		}
		else if (tutorialName == "tuto_boss") 
		{

			arrPositionX = 0.42f;
			arrPositionY = 0.83f;

			bubblePositionX = -0.1f;
			bubblePositionY = -0.65f;

			arrObjType = "top";
			npcNum = 1;
		}

		TutorialSetting ();
	}

	void TutorialSetting()
	{

		nowBubbleObject = (GameObject)Instantiate (bubbleObject);
		// Assigning parent keeps the world transform, so local scale is reset to one and the
		// position is then set in world coordinates.
		nowBubbleObject.transform.parent = gridObject.transform;
		nowBubbleObject.transform.localScale = Vector3.one;
		nowBubbleObject.transform.position = new Vector3 (bubblePositionX, bubblePositionY, 0);

		BubbleManage bubbleManageScript = nowBubbleObject.GetComponent<BubbleManage> ();

		// This is set right after Instantiate. BubbleManage.Start runs later than Instantiate, so
		// the label uses this term.
		bubbleManageScript.tutoName = navigationManagerScript.tutorialType;
		npcSprite.spriteName = "tuto_cha" + npcNum;


		// Any arrObjType other than "none", "top" or "bottom" uses the right-pointing arrow.
		// Arrows go under gridObject2, not under the bubble's gridObject.
		if (arrObjType != "none") 
		{

			if (arrObjType == "top") 
			{

				nowArrObject = (GameObject)Instantiate (arrObject_top);
				nowArrObject.transform.parent = gridObject2.transform;
				nowArrObject.transform.localScale = Vector3.one;
				nowArrObject.transform.position = new Vector3 (arrPositionX, arrPositionY, 0);
			} 

			else if (arrObjType == "bottom") 
			{
			
				nowArrObject = (GameObject)Instantiate (arrObject_bottom);
				nowArrObject.transform.parent = gridObject2.transform;
				nowArrObject.transform.localScale = Vector3.one;
				nowArrObject.transform.position = new Vector3 (arrPositionX, arrPositionY, 0);
			} 
			else 
			{
			
				nowArrObject = (GameObject)Instantiate (arrObject_right);
				nowArrObject.transform.parent = gridObject2.transform;
				nowArrObject.transform.localScale = Vector3.one;
				nowArrObject.transform.position = new Vector3 (arrPositionX, arrPositionY, 0);
			}
		}

	}

	void Update ()
	{

	}
}
