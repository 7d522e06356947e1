/*
 * Stands in for UnityEngine.Debug in code that imports the CustomDebug namespace. Log, LogWarning
 * and LogError forward to Unity's logger with a "SERVER:: " prefix. Most methods carry
 * Conditional("UNITY_EDITOR"), so their calls, including the evaluation of their arguments, are
 * compiled out wherever that symbol is not defined. Warnings and errors are also appended to the
 * public LOG_FULL string. The one-argument LogError is not conditional, and when the active scene
 * is LoadingScreen it first resets session, party and inventory state and loads CharacterSelect,
 * then logs.
 */
using UnityEngine;
using InternalDebug = UnityEngine.Debug;

namespace CustomDebug
{
    public static class Debug
    {
        /// <summary>
        /// Entries are joined with no separator, so warnings "a" then "b" leave "ab". It grows with
        /// every warning or error and is never cleared in this class.
        /// </summary>
        public static string LOG_FULL = string.Empty;

        private static readonly string NameValue = "SERVER:: ";

        /// <summary>
        /// Logs a message to the Unity Console.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void Log(object message)
        {
            InternalDebug.Log(NameValue + message);
        }

        /// <summary>
        /// Has an empty body and no Conditional attribute, so calls compile in every build but do
        /// nothing.
        /// </summary>
        public static void Log2(object message)
        {
        }

        /// <summary>
        /// Logs a message to the Unity Console.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void Log(object message, UnityEngine.Object context)
        {
            InternalDebug.Log(NameValue + message, context);
        }

        /// <summary>
        /// Logs a warning message to the Unity Console.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void LogWarning(object data)
        {
            LOG_FULL += data;
            InternalDebug.LogWarning(NameValue + data);
        }

        /// <summary>
        /// Logs a warning message to the Unity Console.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void LogWarning(object message, UnityEngine.Object context)
        {
            LOG_FULL += message;
            InternalDebug.LogWarning(NameValue + message, context);
        }

        /// <summary>
        /// Logs an error message to the Unity Console.
        /// </summary>
        public static void LogError(string data)
        {
            // Equals is case-sensitive, so only an exact LoadingScreen name triggers the return to
            // character select.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("LoadingScreen"))
            {
                new GameObject();

                // The party is left only when a party ID is set.
                if (!string.IsNullOrEmpty(GameInformation.PartyID))
                {
                    PartyListener.Get.LeaveParty();
                }

                GameInformation.ToWorldMap = false;
                GameInformation.ToForest = false;
                PRODUCTION.ProductionBase.g_bStopProceeding = true;
                GameInformation.ChannelNumber = 0;

                InventoryDataHandler.Instance.FirstLoadArmor = false;
                InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
                InventoryDataHandler.Instance.FirstLoadWeapon = false;
                InventoryDataHandler.Instance.FirstLoadItem = false;
                InventoryDataHandler.Instance.FirstLoadMaterial = false;
                SkillsDataHandler.Instance.IsFirstLoadSkillsInventory = false;
                PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;

                GameInformation.setUp_CharacterSelect = true;
                GameInformation.isCharSelect = false;
                ImageBundleManager.Instance.Reset();

                Application.LoadLevel("CharacterSelect");
            }

            // The error is appended and logged whether or not the scene branch above ran.
            LOG_FULL += data;

            InternalDebug.LogError(NameValue + data);
        }

        /// <summary>
        /// Logs an error message to the Unity Console.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void LogError(string data, UnityEngine.Object context)
        {
            LOG_FULL += data;

            InternalDebug.LogError(NameValue + data, context);
        }

        /// <summary>
        /// The default new Color() has all four components zero, so a call that omits color draws
        /// in transparent black.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void DrawLine(Vector3 start, Vector3 end, Color color = new Color(), float duration = 0.0f, bool depthTest = true)
        {
            InternalDebug.DrawLine(start, end, color, duration, depthTest);
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = new Color(), float duration = 0.0f, bool depthTest = true)
        {
            InternalDebug.DrawRay(start, dir, color, duration, depthTest);
        }

        /// <summary>
        /// Unlike Log, the format and exception methods pass their arguments through without the
        /// prefix and without touching LOG_FULL.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void LogFormat(string format, params object[] args)
        {
            InternalDebug.LogFormat(format, args);
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void LogFormat(UnityEngine.Object context, string format, params object[] args)
        {
            InternalDebug.LogFormat(context, format, args);
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void LogException(System.Exception ex)
        {
            InternalDebug.LogException(ex);
        }

        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void LogException(System.Exception ex, UnityEngine.Object context)
        {
            InternalDebug.LogException(ex, context);
        }


        /// <summary>
        /// This property is not conditional, so it can be read in any build, and it returns Unity's
        /// own flag.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return UnityEngine.Debug.isDebugBuild; }
        }
    }
}
