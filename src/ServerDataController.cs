/*
 * Fetches remote client settings as JSON, keeps the latest parsed response, and exposes its fields
 * as properties that fall back to PlayerPrefs and built-in defaults. Awake stores the singleton,
 * subscribes to UI state changes and starts the first fetch. Resuming from pause starts another
 * fetch, limited to one every 30 minutes. Integer settings are resolved once per property through
 * AssignValue, which saves positive server values so later runs without a response can reuse them.
 * On each switch to the home screen the response drives at most one prompt: a required update, a
 * suggested update or a message of the day, checked in that order.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using CardGameFramework;
using VoxelBusters.NativePlugins;
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;

public class ServerDataController : MonoBehaviour {
    /// <summary>
    /// Prefix for saved notification texts, which are stored under keys "Notif_0", "Notif_1" and so
    /// on.
    /// </summary>
    const string NOTIF_KEY = "Notif";    
    static ServerDataController instance;
    public static ServerDataController Instance { get { return instance; } }

    /// <summary>
    /// Null until a fetch finishes. Each finished fetch replaces it, even one with a failed status,
    /// and internalVars checks the status before reading it.
    /// </summary>
    RealResponseFormat serverResponse;

    /// <summary>
    /// Set true only after a response with status "success"; nothing in this class resets it.
    /// </summary>
    public bool readComplete { get; set; }
    /// <summary>
    /// Guards GetServerVars so that a resume during a running fetch does not start a second one.
    /// </summary>
    bool currentlyReading;

    public string clientVersionSuggested
    {
        get
        {
            return internalVars.clientVersionSuggested;
        }
    }
    public string clientVersionRequired
    {
        get
        {
            return internalVars.clientVersionRequired;
        }
    }
    public string versionSuggestedMessage
    {
        get
        {
            return internalVars.versionSuggestedMessage;
        }
    }
    public string versionRequiredMessage
    {
        get
        {
            return internalVars.versionRequiredMessage;
        }
    }
    public string motdTimestamp
    {
        get
        {
            return internalVars.motdTimestamp;
        }
    }
    public string messageOfTheDay
    {
        get
        {
            return internalVars.messageOfTheDay;
        }
    }
    public string motdImage
    {
        get
        {
            return internalVars.motdImage;
        }
    }
    public string motdURL
    {
        get
        {
            return internalVars.motdURL;
        }
    }
    public DateTime? xpEndDate
    {
        get { return ConvertToDateTime(internalVars.xpEndDate); }
    }
    public DateTime? xpStartDate
    {
        get { return ConvertToDateTime(internalVars.xpStartDate); }
    }
    public string xpName
    {
        get { return internalVars.xpName; }
    }
    public string xpStoreURL
    {
        get { return internalVars.xpStoreURL; }
    }
    public string xpImageURL
    {
        get { return internalVars.xpImageURL; }
    }
    /// <summary>
    /// -1 marks a value that is not yet resolved. AssignValue fills it on the first read of the
    /// property and keeps it after that, as do the other -1 fields below.
    /// </summary>
    int m_AdOnWin = -1;
    public int OnWinFullScreenAdChance
    {
        get
        {
            // If the server sends "40", 40 is returned and saved under "AdOnWin". If the server
            // sends nothing or "0", the saved value is used, or 100 if none was ever saved.
            AssignValue(ref m_AdOnWin, internalVars.OnWinFullScreenAdChance, "AdOnWin", 100);            
            return m_AdOnWin;
        }
    }
    int m_AdOnLost = -1;
    public int OnLostFullScreenAdChance
    {
        get
        {
            AssignValue(ref m_AdOnLost, internalVars.OnLostFullScreenAdChance, "AdOnLost", 100);            
            return m_AdOnLost;
        }
    }
    int m_AdOnNewGame = -1;
    public int OnNewGameFullScreenAdChance
    {
        get
        {
            AssignValue(ref m_AdOnNewGame, internalVars.OnNewGameFullScreenAdChance, "AdOnNewGame", 33);            
            return m_AdOnNewGame;
        }
    }
    int m_totalHints = -1;
    public int TotalHints
    {
        get {
            AssignValue(ref m_totalHints, internalVars.TotalHints, "TotalHints", 5);            
            return m_totalHints;
        }
    }
    int m_totalUndo = -1;
    public int TotalUndo
    {
        get
        {
            AssignValue(ref m_totalUndo, internalVars.TotalUndo, "TotalUndo", 10);            
            return m_totalUndo;
        }
    }
    int m_gainHints = -1;
    public int GainHintsPerAd
    {
        get
        {
            AssignValue(ref m_gainHints, internalVars.GainHintsPerAd, "GainHints", 5);            
            return m_gainHints;
        }
    }
    int m_gainUndo = -1;
    public int GainUndoPerAd
    {
        get
        {
            AssignValue(ref m_gainUndo, internalVars.GainUndoPerAd, "GainUndo", 10);            
            return m_gainUndo;
        }
    }
    int m_pauseMinutesToShowAd = -1;
    public int PauseMinutesToShowAd
    {
        get
        {
            AssignValue(ref m_pauseMinutesToShowAd, internalVars.PauseMinutesToShowAd, "PauseMinutes", 5);            
            return m_pauseMinutesToShowAd;
        }
    }
    int m_secondsToNotif = -1;
    public int SecondsToFireLocalNotification
    {
        get
        {            
            // 86400 seconds is 24 hours, used when neither the server nor PlayerPrefs gives a
            // value.
            AssignValue(ref m_secondsToNotif, internalVars.SecondsToFireLocalNotification, "SecToNotif", 86400);
            return m_secondsToNotif;
        }
    }
    /// <summary>
    /// Takes notification texts from the live response first, then from texts saved by an earlier
    /// successful fetch, then from Constants.messages.
    /// </summary>
    public List<string> GetNotifList()
    {        
        List<string> notifText = new List<string>();
        // Only "Notif_0" decides whether a saved list exists; SaveStringListToPlayerPref writes
        // from index 0, so that key is set whenever any list was saved.
        string firstElementStoredKey = NOTIF_KEY + "_" + 0;
        if (internalVars.NotifTexts != null && internalVars.NotifTexts.Count > 0)
        {
            Utilities.DebugLog("Get notif from server");
            // The response's own list is returned rather than a copy, so changes made by the
            // caller affect it.
            return internalVars.NotifTexts;
        }
        else if (!string.IsNullOrEmpty(PlayerPrefs.GetString(firstElementStoredKey, string.Empty)))
        {
            string text = string.Empty;
            int index = 0;
            // Reads index 0, 1 and onward until the first missing or empty key. With keys 0 to 2
            // set, it adds three texts, finds index 3 empty and stops.
            do
            {
                text = PlayerPrefs.GetString(NOTIF_KEY + "_" + index, string.Empty);
                if (!string.IsNullOrEmpty(text))
                {
                    notifText.Add(text);
                }
                index++;
            }
            while (!string.IsNullOrEmpty(text));
            Utilities.DebugLog("Load notif from previous save");
            return notifText;
        }
        Utilities.DebugLog("Get default notif");
        return Constants.messages.ToList();
    }
    public eNotificationRepeatInterval LocalNotificationRepeatInterval
    {
        get {
            // Matching is exact and case-sensitive, so "day" or any unknown name also yields DAY.
            if (string.IsNullOrEmpty(internalVars.LocalNotificationRepeatInterval))
                return eNotificationRepeatInterval.DAY;
            else
            {
                switch (internalVars.LocalNotificationRepeatInterval)
                {
                    case "Minute": return eNotificationRepeatInterval.MINUTE;
                    case "Hour": return eNotificationRepeatInterval.HOUR;
                    case "Day": return eNotificationRepeatInterval.DAY;
                    case "Week": return eNotificationRepeatInterval.WEEK;
                    case "Month": return eNotificationRepeatInterval.MONTH;
                    case "Year": return eNotificationRepeatInterval.YEAR;
                    default: return eNotificationRepeatInterval.DAY;
                }
            }
        }
    }
    int m_gameoverRefresh_1Card = -1;
    public int GameOverRefresh_1Card
    {
        get {
            AssignValue(ref m_gameoverRefresh_1Card, internalVars.GameOverRefresh_1Card, "GameOverRefresh1Card", 3);            
            return m_gameoverRefresh_1Card;
        }
    }
    int m_gameoverRefresh_3Card = -1;
    public int GameOverRefresh_3Card
    {
        get
        {
            AssignValue(ref m_gameoverRefresh_3Card, internalVars.GameOverRefresh_3Card, "GameOverRefresh3Card", 5);            
            return m_gameoverRefresh_3Card;
        }
    }
    /// <summary>
    /// Supplies the settings block for every property above. When the last response has status
    /// "success", this is the android entry of clientVariables. Otherwise it is one shared, lazily
    /// created instance whose string fields are null, so every getter falls back to PlayerPrefs or
    /// defaults.
    /// </summary>
    RealResponseFormat.ClientVars.ClientVariables.InternalVars internalVars
    {
        get
        {
            if (serverResponse == null || serverResponse.status != "success")
            {
                if (dummyInternalVars == null)
                {
                    Utilities.DebugLog("don't have data. Use dummy data");
                    dummyInternalVars = new RealResponseFormat.ClientVars.ClientVariables.InternalVars();
                }
                return dummyInternalVars;
            }
            return serverResponse.clientVars.clientVariables.android;
        }
    }
    RealResponseFormat.ClientVars.ClientVariables.InternalVars dummyInternalVars;

    /// <summary>
    /// Runs on resume, when isPaused is false. GetServerVars drops the call if a fetch is running
    /// or the last one began less than 30 minutes ago.
    /// </summary>
    void OnApplicationPause(bool isPaused) {
        if (!isPaused)
            StartCoroutine(GetServerVars());
    }

    DateTime timeLastUpdated = DateTime.MinValue;
    public IEnumerator GetServerVars() {

        // timeLastUpdated starts at DateTime.MinValue, so the first call always passes the
        // 30-minute check.
        var timespan = DateTime.Now.Subtract(timeLastUpdated);
        if (currentlyReading || timespan.TotalMinutes < 30)
            yield break;
        currentlyReading = true;
        // The timestamp is taken when the fetch starts, so the 30-minute window counts from the
        // start of the request, not from its end.
        timeLastUpdated = DateTime.Now;
        WWW request = new WWW(Constants.XP_OUT_URL);
        Utilities.DebugLog("load url: " + Constants.XP_OUT_URL);
        yield return request;
        // Retries every 15 seconds for as long as the request reports an error. currentlyReading
        // stays true the whole time, so no other fetch can start meanwhile.
        while (!string.IsNullOrEmpty(request.error))
        {
            Utilities.DebugLogError("Server error: " + request.error);            
            yield return new WaitForSeconds(15f);
            // The failed request is disposed before its replacement is created.
            request.Dispose();
            request = new WWW(Constants.XP_OUT_URL);
            yield return request;
        }

        // This replaces the previous response even when the status is not "success" or the body
        // is not JSON, and internalVars then falls back to empty values.
        try {
            serverResponse = JsonConvert.DeserializeObject<RealResponseFormat>(request.text);
        } catch (JsonException) {
            serverResponse = null;
        }
        if (serverResponse != null && serverResponse.status == "success")
        {
            Utilities.DebugLog("Woot! Data received.");
            // At this point internalVars reads the new response, so the texts saved are the ones
            // just received.
            SaveStringListToPlayerPref(internalVars.NotifTexts, NOTIF_KEY);
            readComplete = true;
        }
        else {            
            Utilities.DebugLogError("Argh, server responded with error!");
            if (request != null && !string.IsNullOrEmpty(request.text))
                Utilities.DebugLogError(request.text);
        }
        // Cleared whether or not the parse succeeded, so from here on only the 30-minute window
        // limits the next fetch.
        currentlyReading = false;
    }

    /// <summary>
    /// The first fetch starts here, before any home-screen change can be handled.
    /// </summary>
    void Awake() {
        instance = this;
        UIManager.OnChangeUIStateEvent += StateChange;
        StartCoroutine(GetServerVars());
    }

    void StateChange(UIState state) {
        // No prompt is shown before the first fetch finishes. With a failed status, all fields
        // read as null, so every check below is false.
        if (serverResponse == null)
            return;
        if (state == UIState.HOME)
        {            
            if (VersionRequired())
            {
                var prompt = UIPromptController.FindObjectOfType<UIPromptController>();                
                // A null close callback and three buttons all wired to the store leave the prompt
                // with no action except opening the store.
                prompt.ShowPrompt("UpdateNoXPrompt", versionRequiredMessage, null,
                    new UnityEngine.Events.UnityAction[]{
                        UpdateAppInStore,                        
                        UpdateAppInStore,
                        UpdateAppInStore,
                    });
            }
            else if (VersionSuggested())
            {
                // Shown once per suggested version string. Saving that string under
                // SUGGESTED_VERSION suppresses the prompt until the server suggests a different
                // one.
                if (!PlayerPrefs.HasKey("SUGGESTED_VERSION") || PlayerPrefs.GetString("SUGGESTED_VERSION") != clientVersionSuggested)
                {
                    var prompt = UIPromptController.FindObjectOfType<UIPromptController>();
                    prompt.ShowPrompt("UpdatePrompt", versionSuggestedMessage, prompt.ClosePrompt,
                        new UnityEngine.Events.UnityAction[]{
                            UpdateAppInStore,                        
                            UpdateAppInStore,
                            UpdateAppInStore,
                        });
                    PlayerPrefs.SetString("SUGGESTED_VERSION", clientVersionSuggested);
                }
            }
            else if(MessageOfTheDay())
            {
                var prompt = UIPromptController.FindObjectOfType<UIPromptController>();
                // Both buttons close the prompt, unless motdURL is set; in that case both are
                // rewired to open that URL.
                UIPromptBehaviour motdPrompt = prompt.ShowPrompt("MotDPrompt", messageOfTheDay, prompt.ClosePrompt,
                    new UnityEngine.Events.UnityAction[]{
                        prompt.ClosePrompt,
                        prompt.ClosePrompt,                        
                    });
                if (!string.IsNullOrEmpty(motdImage))
                {
                    // The image is fetched in the background and appears on button 1 only after it
                    // loads.
                    StartCoroutine(LoadMotdImage(motdPrompt));
                }
                if (!string.IsNullOrEmpty(motdURL))
                {
                    motdPrompt.AssignButtonCallback(0, GoToMotdURL);
                    motdPrompt.AssignButtonCallback(1, GoToMotdURL);
                }
                // Storing the timestamp keeps MessageOfTheDay false until the server sends a
                // different one.
                PlayerPrefs.SetString("MOTD_TIMESTAMP", motdTimestamp);
            }
        }
    }
    IEnumerator LoadMotdImage(UIPromptBehaviour motdPrompt)
    {
        WWW www = new WWW(motdImage);
        yield return www;
        // A failed download or a prompt closed meanwhile leaves the button hidden.
        if (!string.IsNullOrEmpty(www.error) || motdPrompt == null)
            yield break;

        // LoadImageIntoTexture replaces the 2x2 size and contents with those of the downloaded
        // image.
        Texture2D texture = new Texture2D(2, 2);
        www.LoadImageIntoTexture(texture);
        // The sprite spans the whole texture with a centred pivot and is placed on the child named
        // "Image" of button 1.
        motdPrompt.buttons[1].transform.FindChild("Image").GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        motdPrompt.buttons[1].gameObject.SetActive(true);
    }
    bool MessageOfTheDay()
    {
        // Both a message and a timestamp are required. The timestamp is compared as a string, so
        // any change to it counts as a new message.
        if (string.IsNullOrEmpty(messageOfTheDay) || string.IsNullOrEmpty(motdTimestamp))
            return false;
        if (!PlayerPrefs.HasKey("MOTD_TIMESTAMP") || PlayerPrefs.GetString("MOTD_TIMESTAMP") != motdTimestamp)
            return true;
        return false;
    }
    void GoToMotdURL()
    {
        Application.OpenURL(motdURL);
    }
    /// <summary>
    /// Compares dotted versions by a weighted score over at most three parts, with missing parts
    /// counted as 0. "2.1.3" scores 2*1000+1*100+3 = 2103 and "2.1" scores 2100, so a required
    /// "2.1.3" against a current "2.1" returns true.
    /// </summary>
    bool VersionRequired()
    {
        if (string.IsNullOrEmpty(clientVersionRequired))
            return false;
        string[] requiredVersionSplit = clientVersionRequired.Split(new char[] { '.' });
        int[] requiredVersion = new int[3];
        for (int i = 0; i < 3; i++){
            if (i < requiredVersionSplit.Length)
            {
                requiredVersion[i] = int.Parse(requiredVersionSplit[i]);
            }
            else
                requiredVersion[i] = 0;
        }
        var requiredScore = requiredVersion[0] * 1000 + requiredVersion[1] * 100 + requiredVersion[2];

        string[] currVerSplit = Constants.CURRENT_VERSION.Split(new char[] { '.' });
        int[] currVersion = new int[3];
        for (int i = 0; i < 3; i++)
        {
            if (i < currVerSplit.Length)
            {
                currVersion[i] = int.Parse(currVerSplit[i]);
            }
            else
                currVersion[i] = 0;
        }
        var currVersionScore = currVersion[0] * 1000 + currVersion[1] * 100 + currVersion[2];

        return requiredScore > currVersionScore;
    }
    /// <summary>
    /// Uses the same scoring as VersionRequired, applied to the suggested version.
    /// </summary>
    bool VersionSuggested()
    {
        if (string.IsNullOrEmpty(clientVersionSuggested))
            return false;
        string[] suggestedVersionSplit = clientVersionSuggested.Split(new char[] { '.' });
        int[] suggestedVersion = new int[3];
        for (int i = 0; i < 3; i++)
        {
            if (i < suggestedVersionSplit.Length)
            {
                suggestedVersion[i] = int.Parse(suggestedVersionSplit[i]);
            }
            else
                suggestedVersion[i] = 0;
        }
        var suggestedScore = suggestedVersion[0] * 1000 + suggestedVersion[1] * 100 + suggestedVersion[2];

        string[] currVerSplit = Constants.CURRENT_VERSION.Split(new char[] { '.' });
        int[] currVersion = new int[3];
        for (int i = 0; i < 3; i++)
        {
            if (i < currVerSplit.Length)
            {
                currVersion[i] = int.Parse(currVerSplit[i]);
            }
            else
                currVersion[i] = 0;
        }
        var currVersionScore = currVersion[0] * 1000 + currVersion[1] * 100 + currVersion[2];

        return suggestedScore > currVersionScore;
    }
    void UpdateAppInStore() {
        Utilities.DebugLog("LOADING APP STORE!");
        Application.OpenURL(Constants.storeURL);
    }
    /// <summary>
    /// Null or empty input gives null. Anything else goes through DateTime.Parse with the current
    /// culture, which throws on text it cannot read.
    /// </summary>
    DateTime? ConvertToDateTime(string formattedDate)
    {
        Utilities.DebugLog("==== " + formattedDate);
        if (string.IsNullOrEmpty(formattedDate))
        {
            return null;
        }
        else
        {            
            return DateTime.Parse(formattedDate);
        }
    }
    /// <summary>
    /// Builds year-month-day without zero padding, so month 3 and day 7 end in "-3-7" rather than
    /// "-03-07".
    /// </summary>
    string ConvertToStr(DateTime? savedDateTime)
    {
        if (savedDateTime == null)
            return null;
        DateTime d = savedDateTime.Value;
        return d.Year + "-" + d.Month + "-" + d.Day;
    }
    /// <summary>
    /// Cross-promotion needs an image URL, a name, a store URL and a start date; the end date is
    /// optional.
    /// </summary>
    public bool IsCrossPromoOn()
    {
        if (string.IsNullOrEmpty(xpImageURL) || string.IsNullOrEmpty(xpName) || string.IsNullOrEmpty(xpStoreURL))
            return false;
        if (xpStartDate == null)
            return false;
        DateTime dateNow = DateTime.Now;
        if (xpEndDate != null)
        {
            var endDate = (DateTime)xpEndDate;
            // One day is added so the whole end day counts: a date-only end value parses to
            // midnight, and this moves the cutoff to the following midnight.
            endDate = endDate.AddDays(1);
            return (xpStartDate != null && dateNow >= xpStartDate && dateNow <= endDate);
        }
        else
        {
            return (xpStartDate != null && dateNow >= xpStartDate);
        }
    }    
    /// <summary>
    /// Non-positive server values count as absent, so the stored or default value is used instead
    /// of them.
    /// </summary>
    void AssignValue(ref int localValue, string serverValueInString, string storedKey, int defaultValue)
    {
        if (localValue != -1)
            return;        
        int serverValue = 0;
        if (!string.IsNullOrEmpty(serverValueInString))
            serverValue = int.Parse(serverValueInString);
        if (serverValue <= 0)
        {
            localValue = PlayerPrefs.GetInt(storedKey, defaultValue);
        }
        else
        {
            localValue = serverValue;
            // Saving positive server values lets a later run without a response reuse them.
            PlayerPrefs.SetInt(storedKey, localValue);
        }
    }
    /// <summary>
    /// Writes key_0 to key_(n-1) and removes the keys after them. Null or empty input leaves the
    /// previously saved entries untouched.
    /// </summary>
    void SaveStringListToPlayerPref(List<string> stringToSave, string key)
    {
        if (stringToSave == null || stringToSave.Count == 0)
            return;
        for (int i = 0; i < stringToSave.Count; i++)
        {
            PlayerPrefs.SetString(key + "_" + i, stringToSave[i]);
        }
        // Entries past the end of a shorter list go, so none of the old texts is read after it.
        for (int i = stringToSave.Count; PlayerPrefs.HasKey(key + "_" + i); i++)
        {
            PlayerPrefs.DeleteKey(key + "_" + i);
        }
    }

    #region Old
    // Deprecated Version format. Left here for Documentation purposes
    class ResponseFormat
    {
        public string status;
        public ClientFormat clientVars;

        public class ClientFormat
        {
            public string minClientVersion;
            public SampleFormat sampleJson;

            public class SampleFormat
            {
                public int foo;
            }
        }
    }
    #endregion
    
    /// <summary>
    /// Shape of the JSON response. Every numeric setting arrives as a string and is parsed by
    /// AssignValue.
    /// </summary>
    [System.Serializable]
    public class RealResponseFormat
    {
        public string status;
        public ClientVars clientVars;

        [System.Serializable]
        public class ClientVars
        {            
            public ClientVariables clientVariables;
            public ClientVariables clientVariablesPremium;
            public class ClientVariables
            {
                public InternalVars iOS;
                /// <summary>
                /// This android entry is the one internalVars reads.
                /// </summary>
                public InternalVars android;
                [System.Serializable]
                public class InternalVars
                {
                    public string clientVersionSuggested;
                    public string clientVersionRequired;
                    public string versionSuggestedMessage;
                    public string versionRequiredMessage;
                    public string motdTimestamp;
                    public string messageOfTheDay;
                    public string motdImage;
                    public string motdURL;
                    public string xpStartDate;
                    public string xpEndDate;                    
                    public string xpName;
                    public string xpStoreURL;
                    public string xpImageURL;
                    public string OnWinFullScreenAdChance;
                    public string OnLostFullScreenAdChance;                    
                    public string OnNewGameFullScreenAdChance;
                    public string TotalHints;
                    public string TotalUndo;
                    public string GainHintsPerAd;
                    public string GainUndoPerAd;
                    public string PauseMinutesToShowAd;                    
                    //Notif
                    public string SecondsToFireLocalNotification;
                    /// <summary>
                    /// Initialised to an empty list, so the fallback instance from internalVars
                    /// gives GetNotifList an empty list rather than null.
                    /// </summary>
                    public List<string> NotifTexts = new List<string>();
                    public string LocalNotificationRepeatInterval;

                    public string GameOverRefresh_1Card;
                    public string GameOverRefresh_3Card;                    
                }
            }
        }
    }
}
