/*
 * Keeps an integer currency balance that is loaded lazily from PlayerPrefs, saved again on every
 * change, and reported to listeners. Each public change updates the cached amount and then ends in
 * CommitAmount, which saves first and then raises onUpdateAmount with the old amount, the new
 * amount and the instant flag. The cached amount uses two sentinels: -2 means it has not been read
 * yet, and -1 means nothing was stored.
 */
using UnityEngine;
using System;

public class Currency
{
    public event Action<int, int, bool> onUpdateAmount; // old amount, new amount, is instant

    /// <summary>
    /// dataId forms the storage key together with dataVersion, so dataId 3 gives "data3_2".
    /// defaultAmount is used when no value is stored and on reset.
    /// </summary>
    public int dataId, defaultAmount;
    public string tapjoyID = string.Empty;

    /// <summary>
    /// This value is part of the storage key, so changing it makes saved values unreachable and
    /// every balance falls back to defaultAmount.
    /// </summary>
    private int dataVersion = 2;

    public string name = string.Empty;
    /// <summary>
    /// -2 marks the amount as not loaded; GetAmount replaces it on the first read.
    /// </summary>
    private int amount = -2;

    public Currency(int defaultAmount)
    {
        this.defaultAmount = defaultAmount;
    }

    public void ResetAmount()
    {
        SetAmount(defaultAmount, true);
    }

    public bool CanSpend(int spendAmount)
    {
        // Goes through GetAmount so that the stored value is loaded before the comparison.
        return spendAmount <= GetAmount();
    }

    public bool SpendAmount(int spendAmount)
    {
        return SpendAmount(spendAmount, false);
    }
    
    public bool SpendAmount(int spendAmount, bool isForceSpend)
    {
        // GetAmount loads the balance before amount is changed; isForceSpend lets a spend through
        // even when it exceeds the balance.
        if(spendAmount <= GetAmount()
            || isForceSpend)
        {
            int oldAmount = amount;
            amount -= spendAmount;
            // Forced spends are clamped here, so a balance of 10 with a forced spend of 25 ends at
            // 0, not -15.
            if(amount < 0)
            {
                amount = 0;
            }
            CommitAmount(oldAmount, false);
            return true;
        }

        return false;
    }

    public void AddAmount(int addAmount)
    {
        // Calling GetAmount first loads the balance, so addAmount is never added to the -2
        // sentinel.
        int oldAmount = GetAmount();
        amount += addAmount;
        CommitAmount(oldAmount, false);
    }

    public int GetAmount()
    {
        if(amount == -2)
        {
            amount = GetStoredAmount();
        }
        // -1 comes back when no key is stored; the default is written out at once and reported as
        // instant.
        if(amount == -1)
        {
            SetAmount(defaultAmount, true);
        }

        return amount;
    }

    public void SetAmount(int newAmount, bool isInstant)
    {
        int oldAmount = amount;
        amount = newAmount;
        CommitAmount(oldAmount, isInstant);
    }

    private void CommitAmount(int oldAmount, bool isInstant)
    {
        // The value is saved before listeners are notified, so they never see an unsaved amount.
        SetStoredAmount(amount);

        if(onUpdateAmount != null)
        {
            onUpdateAmount(oldAmount, amount, isInstant);
        }
    }

    private int GetStoredAmount()
    {
        string str = PlayerPrefs.GetString("data" + dataId + "_" + dataVersion, string.Empty);
        if(str != string.Empty)
        {
            System.Text.Encoding encoding = System.Text.Encoding.UTF8;
            byte[] encodedStr = Convert.FromBase64String(str);
            string decodedStr = encoding.GetString(encodedStr);
            // The reverse of SetStoredAmount: this drops the first and last wrapping characters
            // before the inner Base64 decode. Input in any other format makes
            // Convert.FromBase64String or int.Parse throw.
            byte[] encodedDecodedStr = Convert.FromBase64String(decodedStr.Substring(1, decodedStr.Length - 2));
            string encodedDecoded = encoding.GetString(encodedDecodedStr);

            // Drops the trailing "*" and divides out the factor of 73 that was applied on save.
            int storedAmount = int.Parse(encodedDecoded.Substring(0, encodedDecoded.Length - 1));
            storedAmount /= 73;
            return storedAmount;
        }
        else
        {
            return -1;
        }
    }

    private void SetStoredAmount(int amount)
    {
        System.Text.Encoding encoding = System.Text.Encoding.UTF8;
        // Worked example: amount 5 becomes "365*". That string is Base64-encoded, wrapped as "g" +
        // result + "!", and Base64-encoded again before it is stored.
        string assStr = amount * 73 + "*";
        byte[] encodedAssStr = encoding.GetBytes(assStr);
        string encodedStr = Convert.ToBase64String(encodedAssStr);
        byte[] encodedEncodedStr = encoding.GetBytes("g" + encodedStr + "!");
        string encodedEncodedBase64Str = Convert.ToBase64String(encodedEncodedStr);

        PlayerPrefs.SetString("data" + dataId + "_" + dataVersion, encodedEncodedBase64Str);
    }
}
