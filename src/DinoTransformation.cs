/*
 * Drives a player character's jump attack and punch from UI buttons. It plays Animator states and
 * uses coroutines to hide the joystick and the pressed button for fixed times. The isBtnDown flag
 * blocks a new jump while one is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DinoTransformation : MonoBehaviour
{
    public EasyJoystick jstick;
    GameObject mc;
    GameObject gpuic;
    public GameObject Player;
    public GameObject PunchButton;
    public GameObject JumpButton;
    public GameObject joystick;
    public bool isBtnDown;
    public bool dogJump;
    public bool dogBite;
    // Start is called before the first frame update
    void Start()
    {
        gpuic = GameObject.FindGameObjectWithTag("GameControllerUI");
        mc = GameObject.FindGameObjectWithTag("MainCamera");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Plays the jump attack, moves the player 3.5 units along its local forward axis at once, and
    /// starts both timers: the joystick comes back after 1.2 s and the jump button after 2.7 s.
    /// </summary>
    public void OnJumpDown(){
        if(isBtnDown == false){
            isBtnDown = true;
            Player.GetComponent<Animator>().Play("jumpAttack");
            JumpButton.SetActive(false);
            Player.transform.Translate(Vector3.forward * 3.5f);
            joystick.SetActive(false);
            StartCoroutine(JoystickOn());
            StartCoroutine(JumpButtonWait());
        }       
    }

    IEnumerator JumpButtonWait(){
        yield return new WaitForSeconds(2.7f);
        isBtnDown = false;
        JumpButton.SetActive(true);
    }
    public void OnUP(){
        isBtnDown=false;
    }
    /// <summary>
    /// Checks isBtnDown but never sets it, so a punch can be repeated every second as the button
    /// reappears, with the joystick returning after 1.2 s.
    /// </summary>
    public void OnPunchDown(){
        if(isBtnDown == false){
            Player.GetComponent<Animator>().Play("punch");
            PunchButton.SetActive(false);
            joystick.SetActive(false);
            StartCoroutine(JoystickOn());
            StartCoroutine(PunchButtonWait());
        }
    }
    IEnumerator PunchButtonWait(){
        yield return new WaitForSeconds(1f);
                PunchButton.SetActive(true);
    }
  
    IEnumerator JoystickOn(){
        yield return new WaitForSeconds(1.2f);
        joystick.SetActive(true);
        }
}
