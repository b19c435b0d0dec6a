/*
 * A one-time purchase row that unlocks the move skill. When enabled it shows either the price or a
 * purchased label, depending on the activateDataName pref. A purchase with gold or rubies saves
 * moveSkillActivate as 1 and calls MoveManager.ActivationCheck, so the move toggle appears at
 * once.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.UI;
using I2.Loc;


public class SkillListItem_Once : MonoBehaviour
{
 
    public GameObject purchaseBt;
    public GameObject purchasedLabel;
    public UILabel priceLabel;
    public int itemPriceNum;
    public string purchsePointType; 

     public string activateDataName;

    MoveManager moveManagerScript;

   private void Awake()
    {
       moveManagerScript = GameObject.Find("MoveManager").GetComponent<MoveManager>();

    }

    private void OnEnable()
    {
        int itemActivateCheck = StatController.instance.GetPrefsInt(activateDataName);

       // Only the value 1 counts as purchased. Anything else shows the buy button and price.
       if(itemActivateCheck == 1)
       {
           purchaseBt.SetActive(false);
           purchasedLabel.SetActive(true);
       
       }
       else
       {
           purchaseBt.SetActive(true);
           purchasedLabel.SetActive(false);
           priceLabel.text = itemPriceNum.ToString();
       }

 
         
    }

    void Start()
    {
        
    }



    public void PurchaseMoveControl()
    {

        // purchsePointType must be exactly "gold" or "ruby". Any other type, or too small a
        // balance, plays only the button sound.
        if (itemPriceNum <= CoinManager.Instance.Coins && purchsePointType == "gold")
        {
            CoinManager.Instance.RemoveCoins(itemPriceNum);
            PurchaseAction();

        }

        else if (itemPriceNum <= CoinManager.Instance.Rubys && purchsePointType == "ruby")
        {
            CoinManager.Instance.RemoveRubys(itemPriceNum);
            PurchaseAction();

        }

        else
        {
            Debug.Log("No Coins~~!!!");
            SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
        }

    }


    void PurchaseAction()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);

        // Writes the fixed key that MoveManager.ActivationCheck reads on the next line's call.
        StatController.instance.SetPrefs("moveSkillActivate",1);

        purchaseBt.SetActive(false);
        purchasedLabel.SetActive(true);

        moveManagerScript.ActivationCheck();


    }


    void Update()
    {



    }
}
