/*
 * Every frame, in the editor as well as in play mode, writes a red warning into Description while
 * the Photon server settings hold no chat AppId, and clears the text once one is set; with no
 * Description assigned it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ChatAppIdCheckerUI : MonoBehaviour
{
    public Text Description;

    public void Update()
    {
        if (string.IsNullOrEmpty(Photon.Pun.PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat))
        {
            if (this.Description != null)
            {
                this.Description.text = "<Color=Red>WARNING:</Color>\nPlease setup a Chat AppId in the PhotonServerSettings file.";
            }
        }
        else
        {
            if (this.Description != null)
            {
                this.Description.text = string.Empty;
            }
        }
    }
}
