/*
 * Builds the gallery list and its full-picture viewer. On enable it reads the cleared-stage record
 * first, so the list items created afterwards can compare against it. It then spawns one list item
 * per clearNumSet entry, one per frame, and gives each a 1-based id. An item sets nowSelectedNum
 * and calls PicViewOpen, which shows only the matching picture.
 */
using UnityEngine;
using System.Collections;

public class GalleryManager : MonoBehaviour {

	public int[] clearNumSet;
	public UIGrid gridObject;
	public GameObject galleryListObejct;
	
	//picture view
	public GameObject viewListSet;
	public GameObject[] pictureList;
	public int nowSelectedNum;
	public int clearStageCheck;
	
	void OnEnable(){
		StageCheck();
		StartCoroutine(GalleryListInstantiate());
	}
	
	void OnDisable(){
		PicViewClose();
	}
	
	public void PicViewOpen(){
		viewListSet.SetActive(true);
		for(int i=0;i<pictureList.Length;i++){
			pictureList[i].SetActive(false);
		}
		// nowSelectedNum is 1-based, matching the list item ids.
		pictureList[nowSelectedNum-1].SetActive(true);
	}
	
	public void PicViewClose(){
		viewListSet.SetActive(false);
		SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
	}
	
	void StageCheck(){
		//Stage check
		clearStageCheck=StatController.instance.GetPrefsInt("ClearStageRecord");
	}
	
	IEnumerator GalleryListInstantiate () {
		
		int listAmount=clearNumSet.Length;
		
		int count=0;
		do{
			GameObject listItem=Instantiate(galleryListObejct) as GameObject;
			listItem.transform.parent=gridObject.transform;
			listItem.transform.localScale=Vector3.one;
			GalleryListItem galleryListItemScript=listItem.GetComponent<GalleryListItem>();
			galleryListItemScript.galleryIdNum=count+1;
			count++;
			yield return null;
		}while(count<listAmount);
	
	// Runs once, after every item has been parented, so the grid lays out the full list.
	gridObject.Reposition();
	}
	
	void Update () {
	
	}
}
