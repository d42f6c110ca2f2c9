/*
 * One row of the server browser: ServerBrowserController fills its texts and room name, and
 * JoinRoom asks MenuNetworkController to join that room.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerBrowserObject : MonoBehaviour
{
    public MenuNetworkController menuNetworkController;

    public Button serverButton;
    public Text serverNameText;
    public Text serverInfoText;

    public Image mapIcon;

    protected string serverName;
    public string ServerName
    {
        set
        {
            serverName = value;
        }
    }

    public void JoinRoom()
    {
        menuNetworkController.JoinSpecificRoom(serverName);
    }
}
