/*
 * Keeps a per-node visit count for popup nodes and stores it in PlayerPrefs as JSON, along with a
 * one-time upgrade flag. Load runs in Awake, rebuilds the counts and reads the flag. It runs the
 * upgrade once and writes everything back. Each visit saves at once, so the stored counts follow
 * every change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class IGMSaveData : MonoBehaviour
{
    //
    // PRIVATE FIELDS
    //

    private const string SaveDataKey = "IGMState";
    private const string UpgradedSaveDataKey = "IGMStateUpgraded";
    /// <summary>
    /// Maps node id to the number of visits recorded so far.
    /// </summary>
    private Dictionary<string, int> nodeFrequencies = new Dictionary<string, int>();
    /// <summary>
    /// Once true and saved, it stops IGMUtils.UpgradeOldSaveData from running on later loads.
    /// </summary>
    private bool hasUpgradedSaveData = false;

    //
    // MONOBEHAVIOUR OVERRIDES
    //
    
    private void Awake()
    {      
        Load();
    }
    
    //
    // PUBLIC METHODS
    //
    
    public void VisitIGMNode(string nodeId, int numVisits = 1)
    {
        // A new node starts at numVisits; a node already present goes up by one on each call.
        if (nodeFrequencies.ContainsKey(nodeId))
        {
            nodeFrequencies[nodeId]++;
        }
        else
        {
            nodeFrequencies.Add(nodeId, numVisits);
        }
        
        Save();
    }

    public bool HasIGMNodeBeenVisitedBefore(string nodeId)
    {
        return nodeFrequencies.ContainsKey(nodeId);
    }

    public int GetNumberOfNodeVisits(string nodeId)
    {
        if (!nodeFrequencies.ContainsKey(nodeId))
        {
            return 0;
        }

        return nodeFrequencies[nodeId];
    }

    public bool IsNumberOfNodeVisitsAMultiple(string nodeId, int multiple)
    {
        // An unvisited node counts as 0, so this returns true for it. Six visits with multiple 3
        // also gives true. A multiple of 0 throws DivideByZeroException.
        return GetNumberOfNodeVisits(nodeId) % multiple == 0;
    }

    public void Save()
    {
        string igmStateAsString = Json.jsonEncode(nodeFrequencies);
        PlayerPrefs.SetString(SaveDataKey, igmStateAsString);
        // The flag is stored as bool.ToString text, "True" or "False", which bool.Parse reads back
        // in Load.
        PlayerPrefs.SetString(UpgradedSaveDataKey, hasUpgradedSaveData.ToString());
    }
    
    public void Load()
    {        
        string igmStateAsString = PlayerPrefs.GetString(SaveDataKey, string.Empty);
        IDictionary igmStateDictionary = Json.jsonDecode(igmStateAsString) as IDictionary;
        // If the stored text does not decode to a dictionary, the counts already in memory are
        // kept.
        if (igmStateDictionary != null)
        {
            nodeFrequencies = new Dictionary<string, int>();
            foreach (string key in igmStateDictionary.Keys)
            {
                // Null values are skipped, and the rest are converted to int, since decoded
                // numbers need not be int already.
                if (igmStateDictionary[key] != null)
                {
                    nodeFrequencies.Add(key, System.Convert.ToInt32(igmStateDictionary[key]));
                }
            }
        }

        string hasUpgradedSaveDataString = PlayerPrefs.GetString(UpgradedSaveDataKey);
        // With no stored flag the field keeps its current value.
        if (hasUpgradedSaveDataString != string.Empty)
        {
            hasUpgradedSaveData = bool.Parse(PlayerPrefs.GetString(UpgradedSaveDataKey));
        }
        
        UpgradeSavedData();

        // Writes the flag set by the upgrade back, so the upgrade is not repeated on the next
        // load.
        Save();
    }

    private void UpgradeSavedData()
    {
        if (!hasUpgradedSaveData)
        {
            IGMUtils.UpgradeOldSaveData(this);
            hasUpgradedSaveData = true;
        }
    }
    
    public void Clear()
    {
        nodeFrequencies.Clear();
        hasUpgradedSaveData = false;
        // Only the counts key is overwritten here; the stored upgrade flag stays as it was until
        // the next Save.
        PlayerPrefs.SetString(SaveDataKey, string.Empty);
    }
    
    //
    // MONOBEHAVIOUR OVERRIDES
    //
    
    private void OnDestroy()
    {
    }
    
    private void OnApplicationPause(bool didPause)
    {
    }
}
