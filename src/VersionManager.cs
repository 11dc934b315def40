/*
 * Keeps name-to-VersionItem records in memory on a singleton. setVer adds or replaces a record,
 * getVer returns null for an unknown name, and remove reports whether the name was present. A new
 * VersionItem starts at version 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class VersionItem {

    public string name;
    public int ver =1 ;
}

public class VersionManager : Singleton<VersionManager> {





    private Dictionary<string, VersionItem> versionDict = new Dictionary<string, VersionItem>();



   

    // Use this for initialization
    void Start()
    {

        localName = "VersionManager";

    }



    public void setVer(string verName,VersionItem item)
    {

        // Storing the same name twice replaces the item instead of throwing, as Dictionary.Add
        // would.
        if (versionDict.ContainsKey(verName))
        {
            versionDict[verName] = item;
        }
        else {
            versionDict.Add(verName, item);
        }
    }

    public VersionItem getVer(string verName)
    {
        if (versionDict.ContainsKey(verName))
        {
            return versionDict[verName];
        }

        return null;
    }


    public bool remove(string verName) {

        if (versionDict.ContainsKey(verName))
        {
            versionDict.Remove(verName);
            return true;
        }

        return false;
    }


}
