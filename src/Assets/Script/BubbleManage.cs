/*
 * Fills the bubble label once, in Start, with the localized text for "Tuto/" plus tutoName.
 */
using UnityEngine;
using I2.Loc;

public class BubbleManage : MonoBehaviour {

	public string tutoName;

	public UILabel mentLabel;
	void Start () 
	{

		LabelSetting ();
	}

	void LabelSetting()
	{
		mentLabel.text = LocalizationManager.GetTermTranslation ("Tuto/" + tutoName);
	}
  
	// Update is called once per frame
	void Update ()
	{
      
    }
}
