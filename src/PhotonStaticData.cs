/*
 * Syncs shared TestStaticData values over Photon. The writer sends m_eTeam, CompanionCount and
 * DumyCount in that order, and a reader consumes them in the same order, discarding the team and
 * logging the two counts.
 */
using UnityEngine;

public class PhotonStaticData : Photon.MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        
    }


    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext( TestStaticData.m_eTeam);

            stream.SendNext(TestStaticData.CompanionCount);
            stream.SendNext(TestStaticData.DumyCount);
        }

        else
        {
           // The read order must match the send order: ngd receives CompanionCount and btmt
           // receives DumyCount.
           stream.ReceiveNext();
           var ngd = (int)stream.ReceiveNext();
           var btmt =  (int)stream.ReceiveNext();
          

            Debug.Log(btmt.ToString() + " , " + ngd.ToString());
        }
    }
}
