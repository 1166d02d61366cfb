using UnityEngine; 

public class MultiplayerManager : MonoBehaviour 
 { 
    static public MultiplayerState localState = MultiplayerState.NotInMatch;
    
    public GUIText statusText;
       
    // Use this for initialization 
    void Start () 
    { 
    } 

    void OnDisable() 
    { 
    } 

    // Direct interaction with the plugin 
    public void SwitchOnMultiplayer() 
    { 
    } 

    // Callbacks called by the native plugin when they are loaded 
    public void PlayerAuthenticated() 
    {        
    } 

    public void PlayerConnected(string otherPlayerId) 
    { 
    } 

    public void PlayerDisconnected(string playerId) 
    {  
      Log("player disconnected: " + playerId);
    } 

    // Message to send data to the remote 
    public void SendBytesToRemote(byte[] bytes) 
    { 
    } 
    
    public void SendMissToRemote()
    {
    }

    // Callbacks that receive messages from the remote player 
    static public void ReceiveRemoteHit(byte[] rawBytes) 
    { 
      // From NotInMatch, both branches run, so one call moves the state straight to ReceivedHit.
      // Other states stay unchanged.
      if (localState == MultiplayerState.NotInMatch) {
        localState = MultiplayerState.WaitingToReceiveRemoteHit;
      }
      if (localState == MultiplayerState.WaitingToReceiveRemoteHit) {
        localState = MultiplayerState.ReceivedHit;
      }
      // Requires an object named "GameManager" in the scene. These methods are static so they can
      // be called without an instance.
      GameObject.Find("GameManager").SendMessage("HaveRemoteHitBridge", rawBytes);
    } 

    static public void ReceiveRemoteMiss(byte[] rawBytes)
    {
      // A miss always overrides the current state.
      localState = MultiplayerState.ReceivedMiss;
      GameObject.Find("GameManager").SendMessage("HaveRemoteMissBridge");
    }

    public void Log(string msg)
    {
        Debug.Log("*** (mp) -- " + msg);
        statusText.text = msg;
    }
 } // end class 
