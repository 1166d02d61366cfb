/*
 * Lays out the in-game HUD buttons on a plane in front of the camera and turns screen taps into
 * button actions. Start finds the button objects and the camera, then ResetHUD sizes everything
 * from the screen width, puts pause at the top left and the optional net and fireball pairs at the
 * top right. Each placement goes through setupButton, which moves the object and records its tap
 * centre and delegate. checkButtonTap later looks up those records, and updateNetButton and
 * updateFireballButton choose which button of each pair is active from the game state.
 */
using UnityEngine;

public class HUDManager : MonoBehaviour {
  
  public float hudDistance = 0.5f;
  private float scale = 1.0f;
  
  private int buttonWidth = 40;
  private int buttonHeight = 40;
  private int buttonTapDistance = 40;
  private int buttonSpace = 10;
  private int buttonBetweenSpace = 10;
  /// <summary>
  /// Capacity of the tap arrays; ResetHUD can register exactly five entries: pause plus two for
  /// each visible pair.
  /// </summary>
  private int maxButtons = 5;  
  
  private Camera cam = null;
  private GameObject buttonPause = null;
  private GameObject buttonToNet = null; 
  private GameObject buttonFromNet = null; 
  private GameObject buttonFireball = null;
  private GameObject buttonFireballOn = null;  
  private Ball ball;
  
  private int screenLeft = 0;
  private int screenRight = 0;
  private int screenTop = 0;
  private float aspectRatio = 0;
    
  protected delegate void tapButtonDelegate();
  private  int numButtons = 0;
  private  Vector2[] tapCoords = null;
  /// <summary>
  /// Parallel to tapCoords and filled in registration order; numButtons counts the slots in use in
  /// both.
  /// </summary>
  private tapButtonDelegate[] tapDelegate = null;
  
  private bool netButtonVisible = false;
  private bool fireballButtonVisible = false;

  void Start () {
    cam = Camera.mainCamera;
    buttonPause = GameObject.Find("buttonPause");
    buttonToNet = GameObject.Find("buttonNetTo");
    buttonFromNet = GameObject.Find("buttonNetFrom");  
    buttonFireball = GameObject.Find("buttonFireball");
    buttonFireballOn = GameObject.Find("buttonFireballOn");
    ball = TennisLib.Ball();
    // Must run after the lookups above, since setupButton moves these objects and
    // ScreenPointToHUDPoint needs cam.
    ResetHUD();    
  }
  
  public void ResetHUD () {
    
    // Fresh arrays and a zeroed numButtons on every call keep repeated resets from writing past
    // maxButtons.
    tapCoords = new Vector2[maxButtons];
    tapDelegate = new tapButtonDelegate[maxButtons];
    netButtonVisible      = Bridge.HasNetBoost();
    fireballButtonVisible = Bridge.NumberOfOwnedOfItem("fireball") > 0;    
    
    numButtons = 0;
    screenLeft  = 0;
    screenRight = Screen.width;
    screenTop   = Screen.height;
    // For example, 960x640 gives 1.5 and a distance of 0.46, while 1024x768 gives about 1.33 and a
    // distance of 0.65.
    aspectRatio = (float)screenRight / screenTop; // ignores rotation;
    
    if (aspectRatio < 1.4f) {
      hudDistance = 0.65f;
    } else {
      hudDistance = 0.46f;
    }
    
    // Sizes are relative to a 480-pixel-wide screen: at 960 wide, scale is 2, so buttons are 88
    // pixels, the tap radius is 44 and the spacing is 12.
    scale = Screen.width / 480f;
    buttonWidth    = (int)(44 * scale);        
    buttonHeight   = (int)(44 * scale);        
    buttonTapDistance  = buttonWidth / 2;
    buttonSpace    = (int)(6 * scale);   
    buttonBetweenSpace    = (int)(6 * scale);       
      
    topLeft( buttonPause, delegate { tapPause(); }, 0);
    int topRightIndex = 0;
    if (netButtonVisible) {
      // Both buttons of a pair share one index and so one slot on screen; only one of them is
      // active at a time, and both call the same action.
      topRight( buttonToNet,   delegate { tapNet(); }, topRightIndex);
      topRight( buttonFromNet, delegate { tapNet(); }, topRightIndex);
      topRightIndex++;
    }
    if (fireballButtonVisible) {
      topRight( buttonFireball, delegate { tapFireball(); }, topRightIndex);
      topRight( buttonFireballOn, delegate { tapFireball(); }, topRightIndex);
      topRightIndex++;
    }
    // Sets the starting active state of each pair now that the buttons are placed.
    updateNetButton();  
    updateFireballButton();      
  } // end ResetHUD()
  
  public void updateNetButton () {
    if (!netButtonVisible) {
      buttonToNet.SetActive(false);      
      buttonFromNet.SetActive(false);
      return;
    }
    Game game = null;
    GameManager gameManager = TennisLib.GameManager();
    if (gameManager != null) {
      game = gameManager.GetGame();
    }
    // With no game running, the net pair shows its "to net" state; a net state other than
    // Approaching or Normal leaves the pair as it was.
    if (game == null) {
      buttonToNet.SetActive(true);      
      buttonFromNet.SetActive(false);      
    } else {
      NetState state = game.botPC.netState;
      if (state == NetState.Approaching) {
        buttonToNet.SetActive(false);      
        buttonFromNet.SetActive(true);      
      } else if (state == NetState.Normal) {
        buttonToNet.SetActive(true);      
        buttonFromNet.SetActive(false);      
      }
    }
  } // end updateNetButton()
  
  public void updateFireballButton() {
    if (!fireballButtonVisible) {
      buttonFireball.SetActive(false);
      buttonFireballOn.SetActive(false);
      return;
    }
    bool on = false;
    Game game = null; 
    GameManager gameManager = TennisLib.GameManager();
    if (gameManager != null) {
      game = gameManager.GetGame();
    }      
    if (game != null) {
      PlayerController bot = game.botPC;    
      if (bot.NextHitIsFireball()) {
        on = true;
      }
    }
    if (on) {
      buttonFireball.SetActive(false);
      buttonFireballOn.SetActive(true);      
    } else {
      buttonFireball.SetActive(true);      
      buttonFireballOn.SetActive(false);            
    }
  } // end updateFireballButton()
  
  private void tapPause () {
    GameManager gameManager = TennisLib.GameManager();
    gameManager.outSound.Stop();
    gameManager.notOutSound.Stop();
    gameManager.PauseTapDebug();
    Bridge.Pause();
  }
  
  private void tapNet () {
    TennisLib.GameManager().NetTap();
  }
  
    private void tapFireball () {
    TennisLib.GameManager().FireballTap();
  }  

  protected static Vector3 hudPlaneNormal = new Vector3(0,0,0);
  protected static Vector3 screenPoint = new Vector3(0,0,0.4f);
  protected static Plane hudPlane = new Plane(Vector3.forward, Vector3.zero);  
  
  protected static GameObject hudLocationObj = null;
  // These are given as screen pixel coordinates.
  protected void topLeft(GameObject button, tapButtonDelegate tapDel, int index) {
    // With 88-pixel buttons and 12-pixel spacing, index 0 gives x = 44 + 12 = 56, and index 1
    // gives 132 + 24 + 12 = 168.
    double x = screenLeft + (index +0.5) * buttonWidth + (index+1)*buttonSpace; 
    if (index > 0) {
      x += buttonBetweenSpace * index;
    }
    // Screen y grows upward from the bottom, so subtracting from screenTop puts the button centre
    // just below the top edge.
    double y = screenTop - (buttonHeight*0.5) - buttonSpace;   
    setupButton(button, tapDel, (int)x, (int)y);
  }
  
  protected void topRight(GameObject button, tapButtonDelegate tapDel, int index) {
    // Mirror of topLeft, counting slots leftward from the right edge.
    double x = screenRight - (index+0.5) * buttonWidth - (index+1)*buttonSpace; 
    if (index > 0) {
      x -= buttonBetweenSpace * index;
    }
    double y = screenTop   - (buttonHeight*0.5) - buttonSpace;   
    setupButton(button, tapDel, (int)x, (int)y);
  }
  
  protected void setupButton (GameObject button, tapButtonDelegate tapDel, int x, int y) {
    button.transform.position  = ScreenPointToHUDPoint(x,y);
    // hudLocationObj was just created or updated by ScreenPointToHUDPoint on the line above, so
    // the button takes the camera's facing.
    button.transform.rotation  = hudLocationObj.transform.rotation;  
    tapCoords[numButtons] = new Vector2(x,y);
    // The post-increment advances the shared slot count; a sixth registration would index past the
    // arrays.
    tapDelegate[numButtons++] = tapDel;
  }
  
  public void checkButtonTap(int x, int y) {
    // Only taps in the band as tall as the buttons at the top count; after that, only x is
    // compared, and the first registered button within buttonTapDistance runs.
    if (y < screenTop - buttonHeight - buttonSpace) { // hack: tap area shouldn't extend lower than the buttons do
      return;
    }
    for (int i = 0; i < numButtons; i++) {
      Vector2 p = tapCoords[i];
      if (Mathf.Abs(p.x - x) <= buttonTapDistance) { 
         tapDelegate[i]();
         break;
      }
    }   
  }
  
  /// <summary>
  /// Places a helper object hudDistance ahead of the camera and builds a plane through it, facing
  /// the view direction. It then casts the screen point's ray onto that plane and returns the hit
  /// point, or (1,1,1) when the ray misses.
  /// </summary>
  public Vector3 ScreenPointToHUDPoint(int x, int y) {      
    screenPoint.x = x;
    screenPoint.y = y;
    
    if (hudLocationObj == null) {
      hudLocationObj = new GameObject("hudLocation");
    }
    
    hudLocationObj.transform.position  = cam.transform.position;
    hudLocationObj.transform.rotation  = cam.transform.rotation;
    hudLocationObj.transform.Translate(Vector3.forward * hudDistance);   
       
    hudPlaneNormal = (hudLocationObj.transform.position - cam.transform.position).normalized;
    hudPlane.SetNormalAndPosition(hudPlaneNormal, hudLocationObj.transform.position );
    
    Ray ray = cam.ScreenPointToRay(screenPoint);
    float rayDistance;
    bool collides = hudPlane.Raycast(ray, out rayDistance);
    if (collides) {
            return ray.GetPoint(rayDistance);
    }
    return new Vector3(1,1,1);
  }
} // end class
