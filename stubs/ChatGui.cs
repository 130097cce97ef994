// Stand-in for Photon Chat's demo window ChatGui: keeps channels and their messages (a chat server
// would fill them; the host does) and shows a known channel's messages in its Text.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatGui : MonoBehaviour
{
    public Text CurrentChannelText;
    readonly Dictionary<string, List<string>> channels = new Dictionary<string, List<string>>();

    public void AddMessage(string channelName, string message)
    {
        if (!channels.TryGetValue(channelName, out List<string> messages)) channels[channelName] = messages = new List<string>();
        messages.Add(message);
    }

    public void ShowChannel(string channelName)
    {
        if (channels.TryGetValue(channelName, out List<string> messages))
            CurrentChannelText.text = channelName + ":\n" + string.Join("\n", messages);
    }
}
