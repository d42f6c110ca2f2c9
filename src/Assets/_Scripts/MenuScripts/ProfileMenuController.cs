/*
 * Shows the currency balances and lets the player edit their name. A name is saved, passed to
 * Photon and to the cloud save only if it passes the forbidden-word check. Each accepted change
 * raises onChangedName so listeners such as MenuPlayerInfo refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SIS;

public class ProfileMenuController : MonoBehaviour
{
    public Text gemText;
    public Text coinText;

    public InputField nameInputField;

    public delegate void ChangedName();
    public static event ChangedName onChangedName;

    protected void Start()
    {
        // Fires when editing ends rather than on every keystroke, and reads the field's final
        // text.
        nameInputField.onEndEdit.AddListener(delegate { NameOnValueChanged(nameInputField.text); });

        // Set defaults
        string _name = Prefs.GetString(LoadoutList.player_name_key);
        // An empty saved name is replaced by the default before onChangedName is raised, so
        // listeners read the default.
        if(string.IsNullOrEmpty(_name))
        {
            Prefs.SetString(LoadoutList.player_name_key, LoadoutList.player_name_default);
            PhotonNetwork.playerName = LoadoutList.player_name_default;
        }

        // Data is updated
        if (onChangedName != null)
            onChangedName();

        OnCurrencyUpdated();
    }

    void OnEnable()
    {
        DBManager.onCurrencyUpdated += OnCurrencyUpdated;
    }

    void OnDisable()
    {
        DBManager.onCurrencyUpdated -= OnCurrencyUpdated;
    }

    protected void OnCurrencyUpdated()
    {
        gemText.text = DBManager.GetFunds(LoadoutList.currency_gems_name).ToString();
        coinText.text = DBManager.GetFunds(LoadoutList.currency_coins_name).ToString();
    }

    public void NameOnValueChanged(string _name)
    {
        if (!IsNameValid(_name))
            return;
        
        Prefs.SetString(LoadoutList.player_name_key, _name);
        PhotonNetwork.playerName = _name;

        CloudSaver.current.SaveGame();

        // Data is updated
        if (onChangedName != null)
            onChangedName();
    }

    protected bool IsNameValid(string _name)
    {
        // Empty input is rejected without any message.
        if (string.IsNullOrEmpty(_name))
            return false;

        _name = _name.ToLower();

        for (int i = 0; i < List.names_forbidden.Length; i++)
        {
            // Entries are stored wrapped in '^'. Trimming gives the bare word, which is matched
            // anywhere in the lowercased name, so embedded or differently cased forms are rejected
            // too.
            if (_name.Contains(List.names_forbidden[i].Trim('^')))
            {
                GameMessage.current.AddMsgToQueue("Name not allowed.", GameMessage.current.shortShowTime);
                return false;
            }
        }

        return true;
    }

    public void RestorePurchases()
    {
        IAPManager.PurchaseProduct("restore");
    }

    public void SyncFromCloud()
    {
        CloudSaver.current.LoadGame();
    }
}
