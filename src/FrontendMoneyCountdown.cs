/*
 * Animates a cash label from an initial amount to the current amount. Once SetInitialMoney gives a
 * start, Update begins a lerp whenever the amounts differ and shows each changed step. On
 * completion it shows the final value in static form and resets both amounts to 0. It registers
 * with the reward mediator only when a CustomisationCentral object exists.
 */
using UnityEngine;

public class FrontendMoneyCountdown : MonoBehaviour
{
    private int currentMoney;
    /// <summary>
    /// -1 means no starting amount is set, which keeps Update from starting a lerp.
    /// </summary>
    private int initialMoney = -1;
    private IntLerper moneyLerper = new IntLerper();
    private FrontendRewardMediator myMediator;

    private void Start()
    {
        GameObject central = GameObject.Find("CustomisationCentral");
        if (central != null)
        {
            this.myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
            this.myMediator.RegisterMoneyCountdown(this);
        }
    }

    public void SetInitialMoney(int money)
    {
        // Also zeroes the current amount; SetInitialMoney(500) followed by SetMoney(200) before
        // the next Update makes it lerp from 500 down to 200.
        this.initialMoney = money;
        this.SetMoney(0);
    }

    public void SetMoney(int newMoney)
    {
        this.currentMoney = newMoney;
    }

    private void Update()
    {
        int lerpedMoney;
        if (moneyLerper.IsCounting())
        {
            if (moneyLerper.DoLerp(Time.deltaTime, out lerpedMoney))
            {
                this.SetMoney(lerpedMoney);
                this.SetDisplayValue(this.currentMoney, true);
                // Setting both amounts to 0 stops Update from starting another lerp until new
                // amounts arrive.
                this.SetInitialMoney(0);
            }
            else if (lerpedMoney != this.currentMoney)
            {
                this.SetMoney(lerpedMoney);
                this.SetDisplayValue(this.currentMoney, false);
            }
        }
        else
        {
            int oldMoney = this.initialMoney;
            if (((oldMoney != -1) && (this.currentMoney != oldMoney)))
            {
                this.moneyLerper.StartLerp(oldMoney, this.currentMoney);
            }
        }
    }
    private void SetDisplayValue(int newValue, bool staticForm)
    {
        Transform moneyText = gameObject.transform.FindChild("Label_STAT_CASHAMOUNT");
        if (NGUITools.GetActive(moneyText.gameObject) == false)
        {
            NGUITools.SetActive(moneyText.gameObject, true);
        }
        UILabel moneyLabel = moneyText.gameObject.GetComponent<UILabel>();
        string currentValue = string.Empty;
        if (staticForm)
        {
            currentValue = "[FFFFFF]{[-]" + string.Format("{0:n0}", newValue);
        }
        else
        {
            currentValue = string.Format("{0:n0}", newValue);
        }
        moneyLabel.text = currentValue;
        moneyLabel.MarkAsChanged();
    }
}
