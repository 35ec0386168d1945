/*
 * Manages the card-table view for the twenty-one game: it switches the table camera and card
 * objects on and off, hands out card objects for dealing, and flies the camera in. Cards come from
 * the pre-placed listPokers and, once those run out, from clones of its first entry kept in
 * listPokersAdd. RecoverTwentyOnePos hides the pooled cards and destroys the clones.
 */
using UnityEngine;
using System.Collections.Generic;

public class TwentyOnePosCtrl : MonoInstance<TwentyOnePosCtrl>
{
  public Material PokerNumMat = null;
  public Material PokerCenterMat = null;

  public Transform MissionReceivePos = null;
  public Transform CamPos = null;

  public Camera Cam = null;
  public List< PokerCtrl > listPokers = null;
  public GameObject PokerBack = null;
  private List< PokerCtrl > listPokersAdd = new List<PokerCtrl>();

  private string AnimationName = "Fly2Poker21";

  public Transform pokerDealStartPos;
  public Transform PokerTurnPos;
  public Transform dealerStartPos;
  public Transform playerStartPos;

  public Transform dealerBackUpRotation;
  public Transform dealerFrontUpRotation;

    
    
  public void DealCard(int card, bool isPlayer, bool isFront)
  {
        // The slot index is the sum of TwentyOneCtrl.playerIndex and dealerIndex, and the dealt
        // card is also recorded through TwentyOneCtrl.SaveCard.
        PokerCtrl poker = this.GetPoker(TwentyOneCtrl.playerIndex + TwentyOneCtrl.dealerIndex);
    poker.gameObject.SetActiveRecursively(true);
    poker.DealCard( card, isPlayer, isFront );

    TwentyOneCtrl.SaveCard( isPlayer, card );
  }


  public static TwentyOnePosCtrl GetInstance()
  {
    return MonoInstance<TwentyOnePosCtrl>.instance;
  }


  public void InitTwentyOnePos()
  {
    this.SetCameraActive( true );
    
    BarSceneReference.GetInstance().TablePokerShow.SetActiveRecursively( false );

    for ( int i = 0; i < this.listPokers.Count; ++i )
    {
      this.listPokers[ i ].gameObject.SetActiveRecursively( false );
    }
    this.PokerBack.SetActiveRecursively(true);
  }

  public void RecoverTwentyOnePos()
  {
    this.SetCameraActive( false );

    BarSceneReference.GetInstance().TablePokerShow.SetActiveRecursively( true );
    
    for ( int i = 0; i < this.listPokers.Count; ++i )
    {
      this.listPokers[ i ].gameObject.SetActiveRecursively( false );
    }

    this.PokerBack.SetActiveRecursively(false);

    for ( int i = this.listPokersAdd.Count - 1; i >= 0; --i )
    {
      GameObject.DestroyImmediate( this.listPokersAdd[ i ].gameObject );
    }
    this.listPokersAdd.Clear();
  }


  public PokerCtrl GetPoker( int index )
  {
    // Each call with an index past the pre-placed list clones listPokers[0], so listPokers must
    // hold at least one card.
    if ( index <  this.listPokers.Count )
    {
        return this.listPokers[ index ];
    }
    else
    {
      GameObject go = GameObject.Instantiate( this.listPokers[ 0 ].gameObject ) as GameObject;
      this.listPokersAdd.Add( go.GetComponent<PokerCtrl>() );
      return this.listPokersAdd[ this.listPokersAdd.Count - 1 ];
    }
  }

  public bool GetMissionReceivePos( ref Vector3 pos )
  {
    // Returns false and leaves pos unchanged when no receive point is assigned.
    if ( null == this.MissionReceivePos )
      return false;
    
    pos = this.MissionReceivePos.position;
    
    return true;
  }

    public Transform GetMissionReceivePos()
    {
        return MissionReceivePos;
    }

  public void SetCameraActive( bool enable )
  {
    this.Cam.gameObject.SetActiveRecursively( enable );
  }


  public void PlayCamFly2TwentyOne()
  {
    // Rewinds the fly-in clip and uses ClampForever so the camera holds its last frame after the
    // clip ends; InitCameraPos stops it and resets the camera.
    AnimationState aniState = this.Cam.animation[ this.AnimationName ];
    aniState.normalizedTime = 0;
    aniState.speed = 1;
    aniState.wrapMode = WrapMode.ClampForever;

    this.Cam.animation.Play( this.AnimationName );
  }


  public void InitCameraPos()
  {
    this.Cam.animation.Stop();

    this.Cam.transform.localPosition = Vector3.zero;
    this.Cam.transform.localRotation = Quaternion.identity;
  }

  public void TurnDealerPoker( int index )
  {
    TwentyOneCtrl.dealerShowCards = true;

    // Indexes past listPokers map into listPokersAdd: with 6 pre-placed cards, index 7 turns
    // listPokersAdd[1]. The show flag is set even if no card matches.
    if ( this.listPokers.Count > index )
    {
      this.listPokers[ index ].TurnPoker();
    }
    else if ( this.listPokersAdd.Count > index - this.listPokers.Count )
    {
      this.listPokersAdd[ index - this.listPokers.Count ].TurnPoker();
    }
  }


}
