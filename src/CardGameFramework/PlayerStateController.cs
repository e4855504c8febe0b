/*
 * Saves an unfinished card game as JSON under the app's persistent data folder when the app is
 * paused, and loads it once when asked. The first read of HasSavedData loads the file, deletes it
 * and fills static game state: classic data, pyramid data, game mode and draw count. That answer
 * is then cached in checkSaveData. UI state changes set the cache to "no save" outside the game
 * screen and delete the file on win, lose or home, so a save is resumed only once.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CardGameFramework {
    /// <summary>
    /// This class will manage saving game state mechanic
    /// </summary>
    public class PlayerStateController : MonoBehaviour
    {

        static string m_writePath;

        /// <summary>
        /// Three-state cache for HasSavedData: -1 means not yet checked, 0 means no usable save,
        /// and 1 means a save was loaded.
        /// </summary>
        private static int checkSaveData = -1;

        static string SavedDataFileName {
            get {
                return "Classic_Solitaire_Data.json";
            }
        }

        public static string writePath {
            get {
                if (string.IsNullOrEmpty(m_writePath)) {
                    m_writePath = Path.Combine(Application.persistentDataPath, SavedDataFileName);
                }
                return m_writePath;
            }
        }

        public static CardGameData m_CardGameData;

        /// <summary>
        /// The first read has side effects: the save file is consumed and its data is pushed into
        /// static game state. Later reads return the cached result without touching the disk.
        /// </summary>
        public static bool HasSavedData {
            get {
                if (checkSaveData == -1) {
                    checkSaveData = CheckSaveData() ? 1 : 0;
                    return checkSaveData == 1;
                }

                return checkSaveData == 1;
            }
        }

        void OnEnable() {
            UIManager.OnChangeUIStateEvent += UIManager_OnChangeUIStateEvent;
        }

        void OnDisable() {
            UIManager.OnChangeUIStateEvent -= UIManager_OnChangeUIStateEvent;
        }

        void UIManager_OnChangeUIStateEvent(UIState newState) {
            if (newState == UIState.LOADING) {
                return;
            }

            // Any state other than the game screen marks the save as gone, so a later HasSavedData
            // read returns false without reading the file again. LOADING returns above, so passing
            // through it keeps the cached answer.
            if (newState != UIState.GAME) {
                checkSaveData = 0;
            }

            if (newState == UIState.GAME_WIN || newState == UIState.GAME_LOSE || newState == UIState.HOME) {
                if (File.Exists(writePath)) {
                    File.Delete(writePath);
                }
            }
        }

        static bool CheckSaveData() {
            if (File.Exists(writePath)) {
                string dataAsJson = File.ReadAllText(writePath);

                Utilities.DebugLog("delete file: " + writePath);
                // The file is removed before parsing, so each save is read at most once, even when
                // it turns out to be unreadable.
                File.Delete(writePath);

                // An empty or broken file counts as no save.
                try {
                    DeserializeJsonData(dataAsJson);
                } catch (JsonException) {
                    return false;
                }

                return true;
            }

            return false;
        }

        void OnApplicationPause(bool isPaused) {
            if (isPaused) {
                // Saves only when pausing from the game screen, the game settings state or the
                // home overlay state; pausing in any other state writes nothing.
                if (UIManager.Instance.currentState == UIState.GAME || UIManager.Instance.currentState == UIState.GAME_SETTINGS
                    || UIManager.Instance.currentState == UIState.HOME_OVERLAY) {
                    SaveCards();
                }
            }
        }

        void SaveCards() {
            Utilities.DebugLog("Save card");

            // Searches the scene for the game logic. If none is present, nothing is written and
            // any older file stays on disk.
            var cardGameLogic = FindObjectOfType<CardGamelogic>();
            if (cardGameLogic == null) {
                Utilities.DebugLogError("no card controller");
                return;
            }

            string Json = GetCardJson(cardGameLogic);

            Utilities.DebugLog("Json: " + Json);
            File.WriteAllText(writePath, Json);
        }

        string GetCardJson(CardGamelogic gameLogic) {
            // A game logic that is not ClassicSolitaireLogic is a pyramid game, saved with its mode.
            ClassicSolitaireLogic csLogic = gameLogic as ClassicSolitaireLogic;

            return csLogic != null ? CardJson.ConvertClassicDataToJSON(csLogic) : CardJson.ConvertPyramidDataToJSON(gameLogic, (int)GameModeManager.currentGameMode);
        }

        static void DeserializeJsonData(string json) {
            Utilities.DebugLog("Get json data for Classic Solitaire");

            ClassicSolitaireLogic.savedData = JsonConvert.DeserializeObject<ClassicSolitaireGameData>(json);
            // Only a pyramid save holds its game mode; any other save is a Classic game.
            PyramidLogic.pyramidCardData = JsonConvert.DeserializeObject<PyramidCardGameData>(json);
            // The raw JSON is checked for a GameMode key because deserializing into
            // PyramidCardGameData alone would leave the field at its default when the key is
            // missing.
            GameModeManager.currentGameMode = JObject.Parse(json)["GameMode"] != null ? (GameModeManager.GameMode)PyramidLogic.pyramidCardData.GameMode : GameModeManager.GameMode.Classic;

            m_CardGameData = ClassicSolitaireLogic.savedData.cardGameData;

            // The draw count comes from the classic-shaped data, whichever mode was saved.
            CardGamelogic.CardsPerDraw = m_CardGameData.DrawCardOption;
        }
        
    }
}
