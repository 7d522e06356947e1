/*
 * Keeps a shared registry of networked objects grouped under string keys and switches their
 * visibility. PhotonUserData captures an object's view ID, mesh renderer and Spine skeleton, plus
 * a hidden silhouette child that gets a sprite only for players. PhotonOBJPool stores these per
 * key, rejects repeated view IDs within a key, and keeps a separate list of keys in the order they
 * were first added. PhotonPoolMng exposes one static pool and turns meshes, skeletons and
 * silhouettes on or off from a hide flag and whether a lobby or mine scene is active.
 * GameInfoProperties packs the local player's appearance, team and save state into Photon custom
 * properties and publishes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.Linq;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;
namespace PhotonOBJ {
    /// <summary>
    /// [Serializable] lets Unity serialize the public fields of this class.
    /// </summary>
    [Serializable]
    public class PhotonUserData {
        public PhotonPlayer m_PhotonPlayer;
        public int m_ViewID;
        public GameObject m_GameObject;
        public MeshRenderer m_Mesh;
        public Spine.Unity.SkeletonAnimation Skeleton;
        public SpriteRenderer m_SpriteRenderer;

        /// <summary>
        /// Set once in the constructor; it decides whether m_SpriteRenderer was created, so code
        /// checks IsPlayer before touching that renderer.
        /// </summary>
        bool isPlayer;

        public bool IsPlayer {
            get {
                return isPlayer;
            }
        }

        /// <summary>
        /// Looks up the mesh renderer and Spine skeleton on obj through CustomUtility, then builds
        /// a child named "silhouette". The child is always created, but only players get a
        /// SpriteRenderer with the "silhouette" sprite from Resources; for other objects
        /// m_SpriteRenderer stays null.
        /// </summary>
        public PhotonUserData(PhotonPlayer player, int viewID, GameObject obj, bool _isPlayer) {
            this.m_PhotonPlayer = player;
            this.m_ViewID = viewID;
            this.m_GameObject = obj;
            this.m_Mesh = CustomUtility.GetComponent<MeshRenderer, GameObject>(obj);
            this.Skeleton = CustomUtility.GetComponent<Spine.Unity.SkeletonAnimation, GameObject>(obj);
            GameObject silhouette = new GameObject("silhouette");
            if (_isPlayer) {
                this.m_SpriteRenderer = silhouette.AddComponent<SpriteRenderer>();
                Sprite texture = Resources.Load<Sprite>("silhouette");
                this.m_SpriteRenderer.sprite = texture;
            }
            this.isPlayer = _isPlayer;
            // Parented before localPosition is set so the offset is relative to obj; the child
            // starts inactive and is shown only by PhotonPoolMng.
            silhouette.transform.SetParent(obj.transform);
            silhouette.transform.localPosition = new Vector3(0f, 2.94f, 0.6f);
            silhouette.gameObject.SetActive(false);
        }
    }


    public sealed class PhotonOBJPool : Dictionary<string, List<PhotonUserData>> {
        /// <summary>
        /// Keys in the order they were first added, with no duplicates; created on the first Add
        /// and kept in step by Remove and Clear.
        /// </summary>
        List<string> playerKey;

        public PhotonOBJPool() {

        }

        /// <summary>
        /// Returns a copy, so callers cannot alter the key list, and an empty array before anything
        /// has been added, because playerKey is created lazily.
        /// </summary>
        public string[] PlayerKey { get { return playerKey == null ? new string[0] : playerKey.ToArray(); } }


        /// <summary>
        /// The first view for a key creates the list and records the key in playerKey once; later
        /// distinct views do not append the key again.
        /// </summary>
        public void Add(string key, PhotonUserData value) {
            if (this.ContainsKey(key)) {
                // A key can exist with a null list; it is replaced with an empty list before the
                // duplicate search.
                if (this[key] == null) {
                    this[key] = new List<PhotonUserData>();
                }
                // Duplicates are matched by view ID only: a second entry with the same ID under
                // the same key is logged and not stored.
                PhotonUserData viewData = this[key].Find(x => x.m_ViewID == value.m_ViewID);
                if (viewData == null) {
                    if (playerKey == null) {
                        playerKey = new List<string>();
                    }
                    if (!playerKey.Contains(key)) {
                        playerKey.Add(key);
                    }
                    this[key].Add(value);
                } else {
                    Debug.Log(string.Format("{0},{1} :: 이미 풀에 존재합니다.", value.m_PhotonPlayer.NickName, value.m_ViewID));
                }
            } else {
                // The list argument makes this call resolve to the dictionary's own Add, creating
                // the key with a one-element list.
                this.Add(key, new List<PhotonUserData>(new PhotonUserData[] { value }));
                if (playerKey == null) {
                    playerKey = new List<string>();
                }
                if (!playerKey.Contains(key)) {
                    playerKey.Add(key);
                }
            }
        }

        /// <summary>
        /// Hides the base Remove so playerKey is kept in step, but only when called through the
        /// PhotonOBJPool type.
        /// </summary>
        public new void Remove(string key) {
            if (this.ContainsKey(key) && this[key] != null) {
                this[key].Clear();
            }
            if (playerKey != null) {
                playerKey.Remove(key);
            }
            base.Remove(key);
        }

        public new void Clear() {
            if (playerKey != null) {
                playerKey.Clear();
            }
            base.Clear();
        }

        /// <summary>
        /// Builds a PhotonUserData from obj's PhotonView and stores it under key. Views owned by
        /// the local client return early and are never pooled; when view is null an error is logged
        /// and the data is stored with view ID 0.
        /// </summary>
        public void Add(string key, PhotonPlayer player, GameObject obj, bool isPlayer) {
            PhotonView view = null;
            int viewID = 0;

            view = obj.GetComponent<PhotonView>().photonView;

            if (view != null) {
                if (view.isMine) { return; }
                viewID = view.viewID;
            } else {
                Debug.LogError("No Photon View");
            }
            PhotonUserData data = new PhotonUserData(player, viewID, obj, isPlayer);
            if (this.ContainsKey(key)) {
                if (this[key] == null) {
                    this[key] = new List<PhotonUserData>();
                }
            }
            // Goes through the PhotonUserData overload above, so the duplicate check and key
            // bookkeeping apply.
            this.Add(key, data);
        }

        /// <summary>
        /// Returns the entry at index in key's list, or null when the key is missing or index is at
        /// or past the list's count.
        /// </summary>
        public PhotonUserData Find(string key, int index) {
            if (this.ContainsKey(key)) {
                if (this[key].Count > index) {
                    return this[key][index];
                } else {
                    return null;
                }
            } else {
                return null;
            }
        }

        /// <summary>
        /// Scans every list in dictionary enumeration order and returns the whole list holding the
        /// first entry with viewID; the output stays null when nothing matches.
        /// </summary>
        public void Find(int viewID, out List<PhotonUserData> photonUserDatas) {
            photonUserDatas = null;
            foreach (var item in this) {
                foreach (var in_item in item.Value) {
                    if (in_item.m_ViewID == viewID) {
                        photonUserDatas = item.Value;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Same scan, but outputs the key that owns the match; string.Empty means no entry has that
        /// view ID.
        /// </summary>
        public void Find(int viewID, out string userDataKey) {
            userDataKey = string.Empty;
            foreach (var item in this) {
                foreach (var in_item in item.Value) {
                    if (in_item.m_ViewID == viewID) {
                        userDataKey = item.Key;
                        return;
                    }
                }
            }
        }
    }
}
#region PhotonPoolMng
public static class PhotonPoolMng {
    /// <summary>
    /// Creates a new pool if PhotonPool was set to null, so callers of Instance get a pool object.
    /// </summary>
    public static PhotonOBJ.PhotonOBJPool Instance {
        get {
            if (PhotonPool == null) {
                PhotonPool = new PhotonOBJ.PhotonOBJPool();
            }
            return PhotonPool;
        }
    }

    /// <summary>
    /// Public and writable; SetHide and HideReSet read this field directly rather than going
    /// through Instance.
    /// </summary>
    public static PhotonOBJ.PhotonOBJPool PhotonPool = new PhotonOBJ.PhotonOBJPool();

    /// <summary>
    /// Last applied hide state; while it is true, meshes and skeletons are enabled.
    /// </summary>
    static bool sethide = true;

    /// <summary>
    /// True in the "Lobby" or "Mine" scene, or when GameInformation.ToLobby or ToProduction is set;
    /// outside these cases objects stay visible whatever the hide flag is.
    /// </summary>
    static bool Lobby {
        get {
            return GameInformation.ToLobby || SceneManager.GetActiveScene().name == "Lobby" || (GameInformation.ToProduction || SceneManager.GetActiveScene().name == "Mine");
        }
    }
    public static bool SetHide {
        get {
            return sethide;
        }
        set {
            // Nothing happens unless the value changes. Example: in the lobby with value false,
            // each mesh and skeleton is disabled and each player's silhouette is activated;
            // outside the lobby both stay enabled and the silhouette is deactivated.
            if (sethide != value) {
                foreach (var item in PhotonPool) {

                    void action(PhotonOBJ.PhotonUserData data) {
                        data.m_Mesh.enabled = (Lobby == false) || value;

                        //스파인 참조
                        data.Skeleton.enabled = (Lobby == false) || value;

                        if (data.IsPlayer) {
                            data.m_SpriteRenderer.gameObject.SetActive(Lobby && !value);
                        }
                    }

                    item.Value.ForEach(action);
                }
                // Recorded only after every pooled entry has been updated.
                sethide = value;
            }
        }
    }

    /// <summary>
    /// Reapplies the stored hide state to every pooled entry. It runs only for the lobby, not the
    /// mine scene, and an exception on one entry is swallowed so the remaining entries are still
    /// updated.
    /// </summary>
    public static void HideReSet() {
        if (GameInformation.ToLobby || SceneManager.GetActiveScene().name == "Lobby") {

            foreach (var item in PhotonPool) {
                var x_list = item.Value;
                x_list.ForEach(delegate (PhotonOBJ.PhotonUserData data) {
                    try {
                        data.m_Mesh.enabled = PhotonPoolMng.sethide;

                        //스파인 참조
                        data.Skeleton.enabled = PhotonPoolMng.sethide;

                        // Inside this branch Lobby is already true, so the silhouette is active
                        // exactly when sethide is false.
                        if (data.IsPlayer) {
                            data.m_SpriteRenderer.gameObject.SetActive(Lobby && !sethide);
                        }
                    } catch (Exception) { }
                });
            }
        }
    }
}
#endregion

#region GameInfoProperties
public static class GameInfoProperties {
    /// <summary>
    /// Replaced by a new table on each SetProperties call, so references taken earlier keep the old
    /// values.
    /// </summary>
    public static ExitGames.Client.Photon.Hashtable playerProps = new ExitGames.Client.Photon.Hashtable();

    public static void SetProperties(Action function = null) {
        // Hair and face come from the male fields when CharacterPlayer is 0 and from the female
        // fields otherwise; PartyID falls back to an empty string, and Status holds the save data
        // serialized to JSON.
        playerProps = new ExitGames.Client.Photon.Hashtable() {
                { "Gender", GameInformation.CharacterPlayer }  // 성별
                , { "PlayerID", GameInformation.UserIDRandNumber }  // 플레이어 고유아이디
				, { "PlayerLevel", GameInformation.PlayerLevel }    // 플레이어 레벨
                , { "PlayerIsAlive", 1 }    // 살았냐?
                , { "PlayerShirt", GameInformation.ShirtAtlas.name } // 상의
                , { "PlayerShort", GameInformation.ShortAtlas.name } // 하의
                , { "PlayerGloves", GameInformation.GlovestAtlas.name } // 글로브
                , { "PlayerBoots", GameInformation.BootsAtlas.name }    // 부츠
                , { "PlayerSword", GameInformation.SwordAtlas.name }    // 소드
                , { "PlayerHair", GameInformation.CharacterPlayer == 0 ? GameInformation.MaleHair : GameInformation.FemaleHair } // 헤어
                , { "PlayerFace", GameInformation.CharacterPlayer == 0 ? GameInformation.MaleFace : GameInformation.FemaleFace } // 얼굴
                , { "CostumPart1", SkinMerge.CostumPart1 } // 코스튬파트
                , { "CostumPart2", SkinMerge.CostumPart2 } // 코스튬파트2
                , { "TeamState", (int)GameInformation.BossteamState } // 팀상태
                , { "BossTeamString",  GameInformation.BossTeamString} // 팀선언한 값
                , { "BossMemberState", (int)GameInformation.BossTeamMemberState } // 보스팀 멤버인지 아닌지
                , { "PartyID", string.IsNullOrEmpty(GameInformation.PartyID) ? string.Empty : GameInformation.PartyID} // 파티상태
				, { "Status", CustomUtility.GetJsonSerializableString(PlayerSaveData.playerSaveData) } // 상태
			};

        // ViewID is sent as 0 while the local player has no PhotonView.
        if (GameInformation.MyPhotonView != null) {
            playerProps.Add("ViewID", GameInformation.MyPhotonView.viewID);
        } else {
            playerProps.Add("ViewID", 0);
        }

        // The callback runs after the table is built but before it is sent, so it can still change
        // playerProps.
        function?.Invoke();
        PhotonNetwork.player.SetCustomProperties(playerProps);

    }
    /// <summary>
    /// Private helpers: one tests for -1, the other for a null or empty string.
    /// </summary>
    static bool intChechk(int value) {
        return value == -1;
    }
    static bool stringChechk(string value) {
        return string.IsNullOrEmpty(value);
    }
}
#endregion
