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
            inappCostText[i].text = PurchaseHandler.Instance.price[i];
        }
    }

    public void ButtonAct_Buck(int num)
    {
        UserData userData = DataClass.Instance.userData;

        // 사기
        int addNum = 0;
        GameObjectProvider.Instance.StartupObject("coverInteract", null);
        Debug.Log("bucks buy");

        PurchaseHandler.Instance.BuyItem(num, (string id, bool success) =>
        {
            GameObjectProvider.Instance.QuitObject("coverInteract");

            Debug.Log(string.Format("ButtonAct_GetBucks : id: '{0}' , success : {1} ", id, success));
            if (success)
            {
                addNum = 0;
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

        int lastCoin = 0;
        int nextCoin = 0;
        switch (num)
        {
            case 0:
                nextCoin = 20;
                lastCoin = 2000;
                break;
            case 1:
                nextCoin = 50;
                lastCoin = 5000;
                break;
            case 2:
                nextCoin = 100;
                lastCoin = 10000;
                break;
        }

        if (userData.Bucks >= nextCoin)
        {

            userData.Bucks -= nextCoin;
            userData.Coin += lastCoin;
        }
        else
        {
            ToasterMessage.Instance.SetSimpleMessage(Localization.Get("notEnoughBucks"));
        }

        DataClass.Instance.SaveUserData();
    }
}
