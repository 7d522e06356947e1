/*
 * Spawns this client's networked world-map object once a Photon room is joined. This player's
 * buffered RPCs and networked objects are cleared first. A coroutine then waits for the world map
 * HUD, instantiates "WorldMapPhotonInstance" and stores its PhotonView as
 * GameInformation.MyPhotonView. It places that object beside worldMapStage and sets up its waiting
 * text. The party master also broadcasts a buffered RPC carrying the character and equipment atlas
 * names.
 */
using UnityEngine;
using System.Collections;

public class PartyWorldMapPhotonViewCreate : Photon.MonoBehaviour
{
    [SerializeField] private WorldMapStage worldMapStage;      //원하는 월드맵 이동

    private GameObject obj;

    private void OnJoinedRoom()
    {
        // Clearing first keeps players who join later from receiving this player's earlier
        // buffered calls and objects.
        PhotonNetwork.RemoveRPCs(PhotonNetwork.player);
        PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);             // 이전에 사용했던 RPC를 삭제
        StartCoroutine(CreatePhotonView());
    }

    public IEnumerator CreatePhotonView()
    {
        WorldMapHUDScreen worldMapHUDScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapHUDPanel") as WorldMapHUDScreen;

        // Polls every 0.1 seconds until the world map HUD is the active screen.
        while (worldMapHUDScreen == null)
        {
            yield return new WaitForSeconds(0.1f);
            worldMapHUDScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapHUDPanel") as WorldMapHUDScreen;
        }

        obj = PhotonNetwork.Instantiate("WorldMapPhotonInstance", transform.position, Quaternion.identity, 0);
        // Retries instantiation at 0.1-second intervals until an object is returned.
        while (obj == null)
        {
            obj = PhotonNetwork.Instantiate("WorldMapPhotonInstance", transform.position, Quaternion.identity, 0);
            yield return new WaitForSeconds(0.1f);
        }

        GameInformation.MyPhotonView = obj.GetComponent<PhotonView>();
        // The object becomes a sibling of the stage, placed last so it draws above the other UI
        // siblings.
        obj.transform.SetParent(worldMapStage.transform.parent);
        obj.transform.SetAsLastSibling();
        obj.GetComponent<WorldMapPhoton>().worldMapStage = worldMapStage;
        obj.transform.localPosition = new Vector3(0, -250, 0);
        obj.transform.localScale = Vector3.one;
        // The text font is loaded from the text asset bundle at the current textBundleVersion.
        obj.gameObject.GetComponent<UnityEngine.UI.Text>().font = AssetBundleLoader.Instance.GetAssetBundleFont("https://assets.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");

        yield return new WaitForSeconds(0.3f);

        obj.gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 30;
        if (obj.gameObject.GetComponent<PhotonView>() != null)
        {
            // Incoming Photon messages are dispatched again only after the object and its
            // PhotonView exist.
            PhotonNetwork.isMessageQueueRunning = true;
            obj.gameObject.GetComponent<UnityEngine.UI.Text>().text = "방장이 선택 전 대기중 입니다";
        }

        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
        {
            // AllBuffered makes Photon keep this call, so members who join later still receive the
            // master's appearance data.
            GameInformation.MyPhotonView.RPC("WorldMapStageIntantiatePlayer", PhotonTargets.AllBuffered, GameInformation.CharacterPlayer, GameInformation.ShortAtlas.name, GameInformation.ShirtAtlas.name,
            GameInformation.GlovestAtlas.name, GameInformation.BootsAtlas.name, GameInformation.SwordAtlas.name, GameInformation.HairAtlas.name, GameInformation.FaceAtlas.name);
        }
    }
}
