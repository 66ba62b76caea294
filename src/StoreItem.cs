/*
 * A single store entry in the shop UI. Initialize fills its coin and price labels from the
 * ConfigDatabase store configs according to productToBuy. Each buy button asks
 * InteractiveManager.purchase for a product key, and the matching Buy...Success method runs only
 * when the callback reports success. Those methods record the purchase in SaveManager and update
 * the owning StoreGui. Initialize must run before any handler that touches storeGui, because that
 * field is assigned only there.
 */
using BobtheRobot;
using SmartLocalization;
using UnityEngine.Analytics;
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using CrazyMinnow.SALSA;

public class StoreItem : MonoBehaviour, ISelectHandler
{
    /// <summary>
    /// Each StoreItem overwrites this in Awake, so with several items in the scene it refers to
    /// whichever one woke last.
    /// </summary>
    public static StoreItem _instance;
	public Products productToBuy;
	public Text priceText;
    public Text coinText;
	private StoreGui storeGui;

	public EnabledPlatformTypes platformType = EnabledPlatformTypes.ALL;
    public GameObject OffTitle;

    private int index;

    public int Index
    {
        get { return index; }
    }

    void Awake()
    {
        _instance = this;
    }

    public void Initialize(StoreGui storeGui, int index)
    {
        // Index is readable through the Index property.
        this.index = index;
		this.storeGui = storeGui;

		switch (productToBuy) {
        case Products.shieldForever:
            coinText.text =ConfigDatabase.Instance.storeCoinsConfig.shieldForever.ToString();
            priceText.text = ConfigDatabase.Instance.storeCoinsPriceConfig.shieldForever.ToString();
            break;
        case Products.smallCoin1000:
			coinText.text = ConfigDatabase.Instance.storeCoinsConfig.coin1000.ToString();
			priceText.text = ConfigDatabase.Instance.storeCoinsPriceConfig.coin1000.ToString();
			break;
		case Products.OpenAllMap:
			coinText.text = ConfigDatabase.Instance.storeCoinsConfig.openAllMap.ToString();
			priceText.text = ConfigDatabase.Instance.storeCoinsPriceConfig.openAllMap.ToString();
			break;
		case Products.FreeCheckpoints:
			coinText.text = ConfigDatabase.Instance.storeCoinsConfig.freePoint.ToString();
			priceText.text = ConfigDatabase.Instance.storeCoinsPriceConfig.freePoint.ToString();
			break;
            // GiftPack51 only gets a fixed price text, and coinText keeps whatever it already
            // showed. Products without a case leave both labels untouched.
            case Products.GiftPack51:
			priceText.text = "12";
			break;
		default: 
			break;
		}
		// The suffix is appended for every product, including the default case, where priceText
		// still holds its previous text.
		priceText.text +=  "元";
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnSelect(BaseEventData eventData)
    {
        // Selection is forwarded to StoreGui only when PlatformChecker reports the PC editor; on
        // other platforms select events do nothing.
        if (PlatformChecker.PlatformType == PlatformTypes.PC_EDITOR)
        {
            storeGui.ItemSelected(this);
        }
    }
      

	public void ButtonBuyPressed(){
		storeGui.PurchaseItem (productToBuy);
	}

	public void ButtonBuyPressed1000(){
		// The callback gets a success flag, and a failed purchase leaves all state unchanged. The
		// same pattern is used by every purchase button below.
		InteractiveManager.Instance.purchase ("coin1000", (bool _isSucess) => {
			if (_isSucess) {
				Buy1000Success();
			}
		});
	}

	public void Buy1000Success(){
            storeGui.AddCharacter ();
         
            // Adds the coin1000 amount from storeCoinsConfig, the same value Initialize shows in
            // coinText for this product.
            storeGui.AddCoins (ConfigDatabase.Instance.storeCoinsConfig.coin1000);

	}

    //兑换金币
	public void Exchange(){
		InteractiveManager.Instance.Exchange ();
	}

	public void ButtonShieldForever(){
		InteractiveManager.Instance.purchase ("shieldForever",(bool _isSucess)=>{
			if (_isSucess) {
				BuyShieldForeverSuccess();
			}
		});

	}

	//护盾永久
	public void BuyShieldForeverSuccess(){
        BobUtiliy.DebugColor ("#ff0000", "BuyShieldForeverSuccess");

        // The purchase is recorded under its product key and also as the dedicated flag, so both
        // forms are set together.
        SaveManager.Instance.SetValuesAndKey("shieldForever", "purchased");
         SaveManager.Instance.SetShieldForever (true);
        storeGui.AddCharacter();


      
		storeGui.BuySuccessPopup ("购买成功，已装备永久3护盾");
    }


	public void ButtonOpenAllMap(){
		InteractiveManager.Instance.purchase ("openAllMap",(bool _isSucess)=>{
			if (_isSucess) {
				BuyOpenAllMapSuccess();
			}
		});
	}

	//开启地图
	public void BuyOpenAllMapSuccess(){
        SaveManager.Instance.SetValuesAndKey("openAllMap", "purchased");

       SaveManager.Instance.SetLeveAllOpen(true);
        storeGui.AddCharacter();
            // Besides saving the all-levels-open flag, StoreGui.OpenAllMap is told so the shown
            // map changes at once.
            storeGui.OpenAllMap ();

	}



	public void ButtonBuyFreePoint(){
		
		// The key here is "FreePoint", which is also the key BuyFreePointSuccess stores in
		// SaveManager.
		InteractiveManager.Instance.purchase ("FreePoint",(bool _isSucess)=>{
			
			if (_isSucess) {
				BuyFreePointSuccess();
			}
		});
	
	}


	public void ButtonBuy51PackGift(){
        Debug.Log("##################  ButtonBuy51PackGift");
		InteractiveManager.Instance.purchase ("GiftPack51",(bool _isSucess)=>{

			if (_isSucess) {
				Buy51PACKgiftSuccess();
			}
		});

	
	}


	//免费点
	public void BuyFreePointSuccess(){
        BobUtiliy.DebugColor ("#ff0000", "BuyFreePointSuccess");
       
        SaveManager.Instance.SetValuesAndKey("FreePoint", "purchased");


            SaveManager.Instance.SetFreePoints(true);
        storeGui.AddCharacter();
   

		storeGui.BuySuccessPopup ("购买成功，可免费在检查点复活！");
	}

	private void addItem(){
		CharacterId id = CharacterId.Smurf;
		SaveManager.Instance.AddOwnedCharacter(id);
		SaveManager.Instance.SetUsedCharacter(id);

        Debug.Log("add player");
	}

	/// <summary>
	/// 5.1礼包
	/// </summary>
	public void Buy51PACKgiftSuccess(){

		BobUtiliy.DebugColor ("#ff0000", "Buy51PACKgiftSuccess");

        // Grants both the FreePoint and shieldForever entries exactly as their own success methods
        // do, plus 510 coins. Unlike those methods it does not call AddCharacter, and it marks the
        // pack bought by setting the GiftPack51 PlayerPrefs key to 1.
        SaveManager.Instance.SetValuesAndKey("FreePoint", "purchased");
  

		SaveManager.Instance.SetFreePoints(true);
        SaveManager.Instance.SetValuesAndKey("shieldForever", "purchased");
        SaveManager.Instance.SetShieldForever (true);

		storeGui.AddCoins (510);
        PlayerPrefs.SetInt("GiftPack51", 1);
		storeGui.BuySuccessPopup ("购买成功，恭喜您获得5.1大礼包！");
	}

}
