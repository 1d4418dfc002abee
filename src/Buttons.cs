/*
 * Turns touch events into button presses: a touch that starts on an enabled button enlarges and
 * tilts its "label" child, and a touch that ends there runs the button's action. Update counts
 * frames since the last down, move or stationary event and resets the label after four quiet
 * frames. performAction picks the manager call from the GameObject's name, then plays a sound.
 */
using System;
using UnityEngine;

public class Buttons : MonoBehaviour
{
    private GlobalManager  GlobalMgr;
    private GameManager GameMgr;
    private MenuManager MenuMgr;

    private Transform label;

    private Vector3 initScale;
    private Vector3 overScale;

    private bool startTouchHere = false;

    private int noActionTimer = 0;


    public bool _enabled = true;

    //  LIFECYCLE

    void Awake () 
    {
        label=transform.Find("label");

        if(label!=null){
            initScale=label.localScale;
            // Grows the label by 10% while pressed; for example, a scale of (1,1,1) becomes
            // (1.1,1.1,1.1).
            overScale=new Vector3(initScale.x*1.1f,initScale.y*1.1f,initScale.z*1.1f);
        }
    }

    // Use this for initialization
    void Start ()
    {    
        // Each manager object must exist when Start runs, or GetComponent is called on null and
        // throws.
        GlobalMgr = GameObject.Find("GlobalManager").GetComponent<GlobalManager>();
        GameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
        MenuMgr = GameObject.Find("MenuManager").GetComponent<MenuManager>();
    } // end of function Start()

  
    //  HANDLERS

    void OnMouseDownHit ()
    {
        if(_enabled){
        
            startTouchHere=true;

            if(label!=null){
                label.localScale=overScale;
                label.rotation=Quaternion.Euler(0,0,UnityEngine.Random.Range(-10f,10f));
            }
        }

        // The timer resets even when the button is disabled, so continuous touch events hold off
        // the idle reset in Update.
        noActionTimer=0;
    }

    void OnMouseUpHit ()
    {
        // Only a touch that began here fires; cancelHit clears the flag, so a repeated up event
        // does nothing.
        if(startTouchHere){
            cancelHit();

            if(_enabled){
                performAction();
            }
        }
    }

    void OnMouseMovedHit ()
    {
        noActionTimer=0;
    }

    void OnMouseStationaryHit ()
    {
        noActionTimer=0;
    }

    void OnMouseCanceledHit ()
    {
        cancelHit();
    }

    //  END OF HANDLERS
    

    private void cancelHit(){
        startTouchHere=false;

        if(label!=null){
            label.localScale=initScale;
            label.rotation=Quaternion.Euler(0,0,0);
        }
    }

    public void performAction(){
        if (gameObject.name == "btn_play")
        {
            MenuMgr.startGame();
        }

        if (gameObject.name == "btn_main")
        {
            MenuMgr.exitToMenu();
        }

        if (gameObject.name == "btn_pause")
        {
            GameMgr.switchPause();
        }

        if (gameObject.name == "btn_resume")
        {
            GameMgr.switchPause();
        }

        if (gameObject.name == "btn_more")
        {
            GlobalMgr.storeMgr.showMoreGames();
        }

        if (gameObject.name == "button")
        {
            GameMgr.nextLevel();
        }

        if (gameObject.name == "btn_replay")
        {
            GameMgr.replay();
        }

        if (gameObject.name == "btn_share")
        {
            GlobalMgr.FB_share();
        }

        if (gameObject.name == "btn_invite")
        {
            GlobalMgr.FB_invite();
        }

        // "button" also runs nextLevel above and gets the tile sound; every other name, even one
        // matching no action, gets the button sound.
        if (gameObject.name == "button")
        {
            GlobalMgr.SoundMgr.playTile();
        }else{
            GlobalMgr.SoundMgr.playButton();
        }
    }

    void Update(){
        noActionTimer++;

        if(noActionTimer>=4){ //4 frames
            cancelHit();
            // Counting from -200, the timer needs 204 more frames to reach 4 again unless an event
            // sets it to 0 first.
            noActionTimer=-200;
        }
    }
}
