using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIChat used to display the chat window and chat messages
/// </summary>
public class UIChat : MonoBehaviour
{
    /// <summary>The ChatMsg object.</summary>
    public Text chatMsg;

    /// <summary>The default message displayed when there's no message</summary>
    private string defaultMsg = "your message...";

    /// <summary>
    /// Updates the chatMsg text.
    /// </summary>
    /// <param name="_msg">The msg displayed.</param>
    public void UpdateChatMsg(string _msg)
    {
        // Set the new message
        chatMsg.text = _msg;

        // Set the default message when the message is empty
        if (string.IsNullOrEmpty(_msg))
        {
            // Null or empty input shows the placeholder instead, so this call never leaves the
            // text blank.
            chatMsg.text = defaultMsg;
        }
    }
}
