/*
 * Sells bucks through in-app purchases and converts bucks into coins. Product prices are read from
 * PurchaseHandler using the same index that is passed as the purchase number. Both purchase paths
 * save user data afterward.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditShopUI : MonoBehaviour
{
    public Text[] inappCostText;

    void OnEnable()
    {
        // inappcost
        for (int i = 0; i < inappCostText.Length; i++)
        {
            // Expects PurchaseHandler.Instance.price to have at least as many entries as there are
            // price labels, matched by index.
            inappCostText[i].text = PurchaseHandler.Instance.price[i];
        }
    }

    public void ButtonAct_Buck(int num)
    {
        UserData userData = DataClass.Instance.userData;

        // 사기
        int addNum = 0;
        // Shows an interaction blocker while the store request runs. The callback removes it
        // whether or not the purchase succeeded.
        GameObjectProvider.Instance.StartupObject("coverInteract", null);
        Debug.Log("bucks buy");

        PurchaseHandler.Instance.BuyItem(num, (string id, bool success) =>
        {
            GameObjectProvider.Instance.QuitObject("coverInteract");

            Debug.Log(string.Format("ButtonAct_GetBucks : id: '{0}' , success : {1} ", id, success));
            if (success)
            {
                addNum = 0;
                // Maps the product index to the number of bucks granted, from 200 for index 0 up
                // to 5000 for index 4.
                switch (num)
                {
                    case 0:
                        addNum = 200;
                        break;
                    case 1:
                        addNum = 500;
                        break;
                    case 2:
                        addNum = 1000;
                        break;
                    case 3:
                        addNum = 2000;
                        break;
                    case 4:
                        addNum = 5000;
                        break;
                }

                DataClass.Instance.userData.AddCost(DCCostType.bucks, addNum);
                DataClass.Instance.SaveUserData();
                // 결제 성공시

                ToasterMessage.Instance.SetSimpleMessage(string.Format("{0} + {1}", Localization.Get("bucks"), addNum));
            }
        });
    }

    public void ButonAct_Coin(int num)
    {
        UserData userData = DataClass.Instance.userData;

        int coinAmount = 0;
        int bucksCost = 0;
        switch (num)
        {
            case 0:
                bucksCost = 20;
                coinAmount = 2000;
                break;
            case 1:
                bucksCost = 50;
                coinAmount = 5000;
                break;
            case 2:
                bucksCost = 100;
                coinAmount = 10000;
                break;
        }

        // Every pack trades at 100 coins per buck, for example 50 bucks for 5000 coins. If the
        // user lacks the bucks, nothing changes and a message is shown.
        if (userData.Bucks >= bucksCost)
        {

            userData.Bucks -= bucksCost;
            userData.Coin += coinAmount;
        }
        else
        {
            ToasterMessage.Instance.SetSimpleMessage(Localization.Get("notEnoughBucks"));
        }

        DataClass.Instance.SaveUserData();
    }
}
