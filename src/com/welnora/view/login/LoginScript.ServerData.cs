using System.Collections;
using UnityEngine;

namespace com.welnora.view.login
{
    public partial class LoginScript
    {
        /// <summary>
        /// Asks for the server list at GameData.serverList; onLoadWebDataComplete fills the server
        /// popup from the reply.
        /// </summary>
        private void loadServerData()
        {
            StartCoroutine(getServerList());
        }

        private IEnumerator getServerList()
        {
            WWW www = new WWW(GameData.serverList);
            yield return www;
            if (www.error == null)
                onLoadWebDataComplete(new object[] { www.text });
            else
                Debug.LogError("server list: " + www.error);
        }
    }
}
