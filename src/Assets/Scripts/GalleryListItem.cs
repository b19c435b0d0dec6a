/*
 * Drives one gallery thumbnail. It shows the clear count needed to unlock its picture and removes
 * the lock cover once the saved cleared-stage record passes that count. On click it asks the
 * gallery manager to open the picture.
 */
using UnityEngine;

public class GalleryListItem : MonoBehaviour {

	public int galleryIdNum;
	public GameObject coverSprite;
	public UISprite thumbImgae;
	public UILabel stageNumLabel;
	
	GalleryManager galleryManagerScript;
	
	void Awake () {
		galleryManagerScript=GameObject.Find ("GalleryManager").GetComponent<GalleryManager>();
	}
	
	void Start () {
		GalleryListSetting();
		// galleryIdNum is 1-based, so id 1 reads clearNumSet[0].
		stageNumLabel.text=galleryManagerScript.clearNumSet[galleryIdNum-1].ToString();
	}
	
	void GalleryListSetting(){
		// The record must be strictly greater: with a record of 5, a threshold of 4 unlocks and a
		// threshold of 5 stays covered.
		if(galleryManagerScript.clearStageCheck>galleryManagerScript.clearNumSet[galleryIdNum-1]){
			coverSprite.SetActive(false);
		}
		thumbImgae.spriteName="Gallery_List_Thumb"+galleryIdNum;
	}
	
	void OnClick(){
		if(galleryManagerScript.clearStageCheck>galleryManagerScript.clearNumSet[galleryIdNum-1]){
			galleryManagerScript.nowSelectedNum=galleryIdNum;
			galleryManagerScript.PicViewOpen();
			SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
		}
	}
	
	void Update () {
	
	}
}
