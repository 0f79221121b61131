/*
 * Maps each logical controller input to a static property that merges Unity's legacy Input
 * readings with Oculus Touch readings from OVRInput. It also offers a set of GearVR properties
 * built on the Fire1 and Cancel buttons and the Horizontal and Vertical axes. The shared static
 * flags isOculus and isGearVR, set by StartGameManager, decide which sources count: the Oculus
 * half of each JB property is consulted only when isOculus is true and OVRManager.instance exists.
 * Button properties OR the two sources together, while analog properties prefer the Touch value
 * once it passes tolerance. GearVR_Fire_Up and GearVR_Direction keep static state between reads,
 * so they expect one read per frame from Update.
 */
using UnityEngine;
using System;

public class JoystickManager
{
    /// <summary>
    /// Dead zone of 0.05. A Touch analog value at or below it (in magnitude for sticks) falls back
    /// to the Unity axis, and a D-pad axis counts as pressed only within 0.05 of plus or minus 1.
    /// </summary>
    private const float tolerance = 0.05f;
    /// <summary>
    /// Set by StartGameManager.SetPlatform; together with OVRManager.instance it gates every
    /// OVRInput call below.
    /// </summary>
    public static bool isOculus = false;
    /// <summary>
    /// Gates the GearVR properties, each of which returns false, 0 or NONE while this is false.
    /// </summary>
    public static bool isGearVR=false;
    public static bool isHTC = false;
    /// <summary>
    /// Result of GearVR_Direction, where NONE means no swipe was detected in this read.
    /// </summary>
    public enum SwipeDirection
    {
        NONE,
        UP,
        DOWN,
        LEFT,
        RIGHT
    };
    /// <summary>
    /// True only in the frame joystick button 0 goes down, or, on the Oculus path, the frame the
    /// right Touch A button goes down. Both sources are edge-triggered, so a held button yields
    /// true once.
    /// </summary>
    public static bool JB0_A_Down
    {
        get
        {
            bool bDown = false;
            bDown = Input.GetKeyDown(KeyCode.JoystickButton0);
            // Without an OVRManager instance the Oculus source is skipped entirely and only the
            // Unity key counts.
            if (isOculus && OVRManager.instance != null)
            {
                bDown = bDown || OVRInput.GetDown(OVRInput.RawButton.A, OVRInput.Controller.RTouch);
                if (bDown)
                {
                    // Logging happens only inside the Oculus branch, so with isOculus false a
                    // press produces no log.
                    Debug.Log("JB0_A_Down");
                }
            }
            return bDown;

        }
    }

    /// <summary>
    /// Release-edge counterpart of JB0_A_Down: true in the frame either source is released.
    /// </summary>
    public static bool JB0_A_Up
    {
        get
        {
            bool bUp = false;
            bUp = Input.GetKeyUp(KeyCode.JoystickButton0);
            if (isOculus && OVRManager.instance != null)
            {
                bUp = bUp || OVRInput.GetUp(OVRInput.RawButton.A, OVRInput.Controller.RTouch);
                if (bUp)
                {
                    Debug.Log("JB0_A_Up");
                }
            }
            return bUp;

        }
    }

    /// <summary>
    /// Level reading: true every frame while either source is held, and on the Oculus path it logs
    /// on each of those frames.
    /// </summary>
    public static bool JB0_A
    {
        get
        {
            bool bPress = false;
            bPress = Input.GetKey(KeyCode.JoystickButton0);
            if (isOculus && OVRManager.instance != null)
            {
                bPress = bPress || OVRInput.Get(OVRInput.RawButton.A,OVRInput.Controller.RTouch);
                if (bPress)
                {
                    Debug.Log("JB0_A");
                }
            }
            return bPress;

        }
    }

    /// <summary>
    /// Same down, up and held pattern as the A group, for joystick button 1 and the right Touch B
    /// button.
    /// </summary>
    public static bool JB1_B_Down
    {
        get
        {
            bool bDown = false;
            bDown = Input.GetKeyDown(KeyCode.JoystickButton1);
            if (isOculus && OVRManager.instance != null)
            {

                bDown = bDown || OVRInput.GetDown(OVRInput.RawButton.B, OVRInput.Controller.RTouch);
                if (bDown)
                {
                    Debug.Log("JB1_B_Down");
                }
            }
            return bDown;

        }
    }
    public static bool JB1_B_Up
    {
        get
        {
            bool bUp = false;
            bUp = Input.GetKeyUp(KeyCode.JoystickButton1);
            if (isOculus && OVRManager.instance != null)
            {
                bUp = bUp || OVRInput.GetUp(OVRInput.RawButton.B, OVRInput.Controller.RTouch);
                if (bUp)
                {
                    Debug.Log("JB1_B_Up");
                }
            }
            return bUp;

        }
    }
    public static bool JB1_B
    {
        get
        {
            bool bPress = false;
            bPress = Input.GetKey(KeyCode.JoystickButton1);
            if (isOculus && OVRManager.instance != null)
            {
                bPress = bPress || OVRInput.Get(OVRInput.RawButton.B, OVRInput.Controller.RTouch);
                if (bPress)
                {
                    Debug.Log("JB1_B");
                }
            }
            return bPress;
        }
    }
    /// <summary>
    /// X and Y (joystick buttons 2 and 3) read the left Touch controller, whereas A and B read the
    /// right one.
    /// </summary>
    public static bool JB2_X_Down
    {
        get
        {
            bool bDown = false;
            bDown = Input.GetKeyDown(KeyCode.JoystickButton2);
            if (isOculus && OVRManager.instance != null)
            {
                bDown = bDown || OVRInput.GetDown(OVRInput.RawButton.X, OVRInput.Controller.LTouch);
                if (bDown)
                {
                    Debug.Log("JB2_X_Down");
                }
            }
            return bDown;

        }
    }
    public static bool JB2_X_Up
    {
        get
        {
            bool bUp = false;
            bUp = Input.GetKeyUp(KeyCode.JoystickButton2);
            if (isOculus && OVRManager.instance != null)
            {
                bUp = bUp || OVRInput.GetUp(OVRInput.RawButton.X, OVRInput.Controller.LTouch);
                if (bUp)
                {
                    Debug.Log("JB2_X_Up");
                }
            }
            return bUp;

        }
    }
    public static bool JB2_X
   {
        get
        {
            bool bPress = false;
            bPress = Input.GetKey(KeyCode.JoystickButton2);
            if (isOculus && OVRManager.instance != null)
            {

                bPress = bPress || OVRInput.Get(OVRInput.RawButton.X, OVRInput.Controller.LTouch);
                if (bPress) {
                    Debug.Log("JB2_X");
                }
            }
            return bPress;
        }
   }
    public static bool JB3_Y_Down
    {
        get
        {
            bool bDown = false;
            bDown = Input.GetKeyDown(KeyCode.JoystickButton3);
            if (isOculus && OVRManager.instance != null)
            {

                bDown = bDown || OVRInput.GetDown(OVRInput.RawButton.Y, OVRInput.Controller.LTouch);
                if (bDown)
                {
                    Debug.Log("JB3_Y_Down");
                }
            }
            return bDown;

        }
    }
    public static bool JB3_Y_Up
    {
        get
        {
            bool bUp = false;
            bUp = Input.GetKeyUp(KeyCode.JoystickButton3);
            if (isOculus && OVRManager.instance != null)
            {

                bUp = bUp || OVRInput.GetUp(OVRInput.RawButton.Y, OVRInput.Controller.LTouch);
                if (bUp)
                {
                    Debug.Log("JB3_Y_Up");
                }
            }
            return bUp;

        }
    }
    public static bool JB3_Y
    {
        get
        {
            bool bPress = false;
            bPress = Input.GetKey(KeyCode.JoystickButton3);
            if (isOculus && OVRManager.instance != null)
            {

                bPress = bPress || OVRInput.Get(OVRInput.RawButton.Y, OVRInput.Controller.LTouch);
                if (bPress)
                {
                    Debug.Log("JB3_Y");
                }
            }
            return bPress;
        }
    }
    /// <summary>
    /// Maps joystick button 4 to the left index trigger, read as a digital press through
    /// OVRInput.RawButton.
    /// </summary>
    public static bool JB4_L1_Down
    {
        get
        {
            bool bDown = false;
            bDown = Input.GetKeyDown(KeyCode.JoystickButton4);
            if (isOculus && OVRManager.instance != null)
            {
                bDown = bDown || OVRInput.GetDown(OVRInput.RawButton.LIndexTrigger, OVRInput.Controller.LTouch);
                if (bDown)
                {
                    Debug.Log("JB4_L1_Down");
                }
            }
            return bDown;
        }
    }
    public static bool JB4_L1_Up
    {
        get
        {
            bool bUp = false;
            bUp = Input.GetKeyUp(KeyCode.JoystickButton4);
            if (isOculus && OVRManager.instance != null)
            {
                bUp = bUp || OVRInput.GetUp(OVRInput.RawButton.LIndexTrigger,OVRInput.Controller.LTouch);
                if (bUp)
                {
                    Debug.Log("JB4_L1_Up");
                }
            }
            return bUp;

        }
    }
    public static bool JB4_L1
    {
        get
        {
            bool bPress = false;
            bPress = Input.GetKey(KeyCode.JoystickButton4);
            if (isOculus && OVRManager.instance != null)
            {
                bPress = bPress || OVRInput.Get(OVRInput.RawButton.LIndexTrigger, OVRInput.Controller.LTouch);
                if (bPress) {
                    Debug.Log("JB4_L");
                }
            }
            return bPress;
        }
   }
    /// <summary>
    /// R1 mirrors L1, using joystick button 5 and the right index trigger.
    /// </summary>
    public static bool JB5_R1_Down
    {
        get
        {
            bool bDown = false;
            bDown = Input.GetKeyDown(KeyCode.JoystickButton5);
            if (isOculus && OVRManager.instance != null)
            {
                bDown = bDown || OVRInput.GetDown(OVRInput.RawButton.RIndexTrigger, OVRInput.Controller.RTouch);
                if (bDown)
                {
                    Debug.Log("JB5_R1_Down");
                }
            }
            return bDown;
        }
    }
    public static bool JB5_R1_Up
    {
        get
        {
            bool bUp = false;
            bUp = Input.GetKeyUp(KeyCode.JoystickButton5);
            if (isOculus && OVRManager.instance != null)
            {
                bUp = bUp || OVRInput.GetUp(OVRInput.RawButton.RIndexTrigger, OVRInput.Controller.RTouch);
                if (bUp)
                {
                    Debug.Log("JB5_R1_Up");
                }
            }
            return bUp;
        }
    }
    public static bool JB5_R1
    {
        get
        {
            bool bPress = false;
            bPress = Input.GetKey(KeyCode.JoystickButton5);
            if (isOculus && OVRManager.instance != null)
            {
                bPress = bPress || OVRInput.Get(OVRInput.RawButton.RIndexTrigger, OVRInput.Controller.RTouch);
                if (bPress)
                {
                    Debug.Log("JB5_R1");
                }
            }
            return bPress;
        }
    }
    /// <summary>
    /// Back and Start query OVRInput.Controller.Active, so they follow whichever controller
    /// OVRInput reports as active rather than a fixed hand.
    /// </summary>
    public static bool JB6_Back_Down
    {
        get
        {
            bool bDown = false;
            bDown = Input.GetKeyDown(KeyCode.JoystickButton6);
            if (isOculus && OVRManager.instance != null)
            {
                bDown = bDown || OVRInput.GetDown(OVRInput.RawButton.Back, OVRInput.Controller.Active);
                if (bDown)
                {
                    Debug.Log("JB6_Back_Down");
                }
            }
            return bDown;
        }
    }
    public static bool JB6_Back_Up
    {
        get
        {
            bool bUp = false;
            bUp = Input.GetKeyUp(KeyCode.JoystickButton6);
            if (isOculus && OVRManager.instance != null)
            {
                bUp = bUp || OVRInput.GetUp(OVRInput.RawButton.Back, OVRInput.Controller.Active);
                if (bUp)
                {
                    Debug.Log("JB6_Back_Up");
                }
            }
            return bUp;
        }
    }
    public static bool JB6_Back
    {
        get
        {
            bool bPress = false;
            bPress = Input.GetKey(KeyCode.JoystickButton6);
            if (isOculus && OVRManager.instance != null)
            {
                bPress = bPress || OVRInput.Get(OVRInput.RawButton.Back, OVRInput.Controller.Active);
                if (bPress)
                {
                    Debug.Log("JB6_Back");
                }
            }
            return bPress;
        }
    }

    public static bool JB7_Start_Down
    {
        get
        {
            bool bDown = false;
            bDown = Input.GetKeyDown(KeyCode.JoystickButton7);
            if (isOculus && OVRManager.instance != null)
            {
                bDown = bDown || OVRInput.GetDown(OVRInput.RawButton.Start, OVRInput.Controller.Active);
                if (bDown)
                {
                    Debug.Log("JB7_Start_Down");
                }
            }
            return bDown;
        }
    }
    public static bool JB7_Start_Up
    {
        get
        {
            bool bUp = false;
            bUp = Input.GetKeyUp(KeyCode.JoystickButton7);
            if (isOculus && OVRManager.instance != null)
            {
                bUp = bUp || OVRInput.GetUp(OVRInput.RawButton.Start, OVRInput.Controller.Active);
                if (bUp)
                {
                    Debug.Log("JB7_Start_Up");
                }
            }
            return bUp;
        }
    }
    public static bool JB7_Start
    {
        get
        {
            bool bPress = false;
            bPress = Input.GetKey(KeyCode.JoystickButton7);
            if (isOculus && OVRManager.instance != null)
            {
                bPress = bPress || OVRInput.Get(OVRInput.RawButton.Start, OVRInput.Controller.Active);
                if (bPress)
                {
                    Debug.Log("JB7_Start");
                }
            }
            return bPress;
        }
   }
    /// <summary>
    /// Joystick buttons 8 and 9 pair with the left and right Touch thumbstick clicks respectively.
    /// </summary>
    public static bool JB8_LAP_Down
    {
        get
        {
            bool bDown = false;
            bDown = Input.GetKeyDown(KeyCode.JoystickButton8);
            if (isOculus && OVRManager.instance != null)
            {
                bDown = bDown || OVRInput.GetDown(OVRInput.RawButton.LThumbstick, OVRInput.Controller.LTouch);
                if (bDown)
                {
                    Debug.Log("JB8_LAP_Down");
                }
            }
            return bDown;
        }
    }
    public static bool JB8_LAP_Up
    {
        get
        {
            bool bUp = false;
            bUp = Input.GetKeyUp(KeyCode.JoystickButton8);
            if (isOculus && OVRManager.instance != null)
            { 
                bUp = bUp || OVRInput.GetUp(OVRInput.RawButton.LThumbstick, OVRInput.Controller.LTouch);
                if (bUp)
                {
                    Debug.Log("JB8_LAP_Up");
                }
            }
            return bUp;
        }
    }
    public static bool JB8_LAP
   {
        get
        {
            bool bPress = false;
            bPress = Input.GetKey(KeyCode.JoystickButton8);
            if (isOculus && OVRManager.instance != null)
            {
                bPress = bPress || OVRInput.Get(OVRInput.RawButton.LThumbstick, OVRInput.Controller.LTouch);
                if (bPress)
                {
                    Debug.Log("JB8_LAP");
                }
            }
            return bPress;
        }
    }
    public static bool JB9_RAP_Down
    {
        get
        {
            bool bDown = false;
            bDown = Input.GetKeyDown(KeyCode.JoystickButton9);
            if (isOculus && OVRManager.instance != null)
            {
                bDown = bDown || OVRInput.GetDown(OVRInput.RawButton.RThumbstick, OVRInput.Controller.RTouch);
                if (bDown)
                {
                    Debug.Log("JB9_RAP_Down");
                }
            }
            return bDown;
        }
    }
    public static bool JB9_RAP_Up
    {
        get
        {
            bool bUp = false;
            bUp = Input.GetKeyUp(KeyCode.JoystickButton9);
            if (isOculus && OVRManager.instance != null)
            {
                bUp = bUp || OVRInput.GetUp(OVRInput.RawButton.RThumbstick, OVRInput.Controller.RTouch);
                if (bUp)
                {
                    Debug.Log("JB9_RAP_Up");
                }
            }
            return bUp;
        }
    }
    public static bool JB9_RAP
    {
        get
        {
            bool bPress = false;
            bPress = Input.GetKey(KeyCode.JoystickButton9);
            if (isOculus && OVRManager.instance != null)
            {
                bPress = bPress || OVRInput.Get(OVRInput.RawButton.RThumbstick, OVRInput.Controller.RTouch);
                if (bPress)
                {
                    Debug.Log("JB9_RAP");
                }
            }
            return bPress;
        }
    }
    /// <summary>
    /// Analog value taken from the XboxLT axis unless the left Touch hand trigger reads above
    /// tolerance, in which case the Touch value replaces it rather than adding to it. Example:
    /// XboxLT 0.4 with hand trigger 0.03 gives 0.4, while hand trigger 0.6 gives 0.6.
    /// </summary>
    public static float JB_L2_Value
    {
        get
        {
            float fPress = 0f;
            // Input.GetAxis throws when the named axis is not defined in the project's Input
            // Manager, so XboxLT must exist even on Oculus builds.
            fPress = Input.GetAxis("XboxLT");
            if (isOculus && OVRManager.instance != null)
            {
                float lt_value = OVRInput.Get(OVRInput.RawAxis1D.LHandTrigger, OVRInput.Controller.LTouch);
                fPress = lt_value > tolerance ? lt_value : fPress;
            }
            return fPress;
        }
   }
    /// <summary>
    /// Right-hand counterpart using the XboxRT axis and the right hand trigger.
    /// </summary>
    public static float JB_R2_Value
    {
        get
        {
            float fPress = 0f;
            fPress = Input.GetAxis("XboxRT");
            if (isOculus && OVRManager.instance != null)
            {
                float rt_value = OVRInput.Get(OVRInput.RawAxis1D.RHandTrigger, OVRInput.Controller.RTouch);
                fPress = rt_value > tolerance ? rt_value : fPress;
            }
            return fPress;
        }
    }
    /// <summary>
    /// Left stick X comes from the Horizontal axis, overridden by the left Touch stick X once its
    /// magnitude exceeds tolerance. For example, a Touch x of -0.02 keeps the Unity value, while
    /// -0.5 returns -0.5. Each axis is tested on its own, so a Touch stick pushed straight up still
    /// leaves the horizontal reading to the Unity axis.
    /// </summary>
    public static float JB_Left_Horizontal_Value
    {
        get
        {
            float fHorizontal = 0f;
            fHorizontal = Input.GetAxis("Horizontal");
            if (isOculus && OVRManager.instance != null)
            {
                Vector2 primary2DAxis = OVRInput.Get(OVRInput.RawAxis2D.LThumbstick, OVRInput.Controller.LTouch);
                fHorizontal = Mathf.Abs(primary2DAxis.x) > tolerance ? primary2DAxis.x : fHorizontal;
            }
            return fHorizontal;
        }
    }
    public static float JB_Left_Vertical_Value
    {
        get
        {
            float fVertical = 0f;
            fVertical = Input.GetAxis("Vertical");
            if (isOculus && OVRManager.instance != null)
            {
                Vector2 primary2DAxis = OVRInput.Get(OVRInput.RawAxis2D.LThumbstick, OVRInput.Controller.LTouch);
                fVertical = Mathf.Abs(primary2DAxis.y) > tolerance ? primary2DAxis.y : fVertical;
            }
            return fVertical;
        }
   }
    /// <summary>
    /// The right stick uses the R_H and R_V axes with the right Touch stick, under the same
    /// override rule as the left stick.
    /// </summary>
    public static float JB_Right_Horizontal_Value
    {
        get
        {
            float fHorizontal = 0f;
            fHorizontal = Input.GetAxis("R_H");
            if (isOculus && OVRManager.instance != null)
            {
                Vector2 primary2DAxis = OVRInput.Get(OVRInput.RawAxis2D.RThumbstick, OVRInput.Controller.RTouch);
                fHorizontal = Mathf.Abs(primary2DAxis.x) > tolerance ? primary2DAxis.x : fHorizontal;
            }
            return fHorizontal;
        }
    }
    public static float JB_Right_Vertical_Value
    {
        get
        {
            float fVertical = 0f;
            fVertical = Input.GetAxis("R_V");
            if (isOculus && OVRManager.instance != null)
            {
                Vector2 primary2DAxis = OVRInput.Get(OVRInput.RawAxis2D.RThumbstick, OVRInput.Controller.RTouch);
                fVertical = Mathf.Abs(primary2DAxis.y) > tolerance ? primary2DAxis.y : fVertical;
            }
            return fVertical;
        }
   }
    /// <summary>
    /// D-pad left counts only when Dir_H is within tolerance of -1, that is below -0.95: a value of
    /// -0.97 is true and -0.9 is false. On the Oculus path the Active controller's DpadLeft button
    /// is ORed in.
    /// </summary>
    public static bool JB_Dir_Left
    {
        get
        {
            bool bLeft = false;
            bLeft = System.Math.Abs(Input.GetAxis("Dir_H") - (-1)) < tolerance;
            if (isOculus && OVRManager.instance != null)
            {
                bLeft = bLeft || OVRInput.Get(OVRInput.RawButton.DpadLeft,OVRInput.Controller.Active);
                if (bLeft) {
                    Debug.Log("JB_Dir_Left");
                }
            }
            return bLeft;
        }
   }
    /// <summary>
    /// Right, up and down apply the same test against +1 on Dir_H and against plus or minus 1 on
    /// Dir_V.
    /// </summary>
    public static bool JB_Dir_Right
    {
        get
        {
            bool bRight = false;
            bRight = System.Math.Abs(Input.GetAxis("Dir_H") - 1) < tolerance;
            if (isOculus && OVRManager.instance != null)
            {
                bRight = bRight || OVRInput.Get(OVRInput.RawButton.DpadRight, OVRInput.Controller.Active);
                if (bRight)
                {
                    Debug.Log("JB_Dir_Right");
                }
            }
            return bRight ;
        }
    }
    public static bool JB_Dir_Up
    {
        get
        {
            bool bUp = false;
            bUp = System.Math.Abs(Input.GetAxis("Dir_V") - 1) < tolerance;
            if (isOculus && OVRManager.instance != null)
            {
                bUp = bUp || OVRInput.Get(OVRInput.RawButton.DpadUp, OVRInput.Controller.Active);
                if (bUp)
                {
                    Debug.Log("JB_Dir_Up");
                }
            }
            return bUp;
        }
    }
    public static bool JB_Dir_Down
    {
        get
        {
            bool bDown = false;
            bDown = System.Math.Abs(Input.GetAxis("Dir_V") - (-1)) < tolerance;
            if (isOculus && OVRManager.instance != null)
            {
                bDown = bDown || OVRInput.Get(OVRInput.RawButton.DpadDown, OVRInput.Controller.Active);
                if (bDown)
                {
                    Debug.Log("JB_Dir_Down");
                }
            }
            return bDown;
        }
    }
    //注意下面的方法都只能在update方法中进行判断，不可在FixUpdate中判断
    //GearVR设备
    public static bool GearVR_Fire_Down
    {
        // Fire1 press edge, read only on GearVR; on every other platform it stays false.
        get {
            bool bDown = false;
            if(isGearVR)bDown = Input.GetButtonDown("Fire1");
            return bDown;
        }
    }
    public static bool GearVR_Cancel_Down
    {
        get {
            bool bDown = false;
            if (isGearVR) bDown = Input.GetButtonDown("Cancel");
            return bDown;
        }
    }
    public static bool GearVR_Cancel_Up
    {
        get
        {
            bool bUp = false;
            if (isGearVR) bUp = Input.GetButtonUp("Cancel");
            return bUp;
        }
    }
    public static bool GearVR_Fire
    {
        get
        {
            bool bDown = false;
            if (isGearVR) bDown = Input.GetButton("Fire1");
            return bDown;
        }
    }
    public static bool GearVR_Cancel
    {
        get
        {
            bool bDown = false;
            if (isGearVR) bDown = Input.GetButton("Cancel");
            return bDown;
        }
    }

    /// <summary>
    /// Reading this calls GearVR_Fire_Up, so it also advances the click-timing state.
    /// </summary>
    public static bool GearVR_Click
    {
        get
        {
            return GearVR_Fire_Up == 1;
        }
    }
    /// <summary>
    /// Largest gap in seconds between two Fire1 releases for the later one to count as a double
    /// click.
    /// </summary>
    const float m_DoubleClickTime = 0.3f;
    /// <summary>
    /// Real time of the last Fire1 release seen by GearVR_Fire_Up; it starts at 0.
    /// </summary>
    static float m_LastMouseUpTime;
    public static bool GearVR_DoubleClick
    {
        get
        {
            // Also calls GearVR_Fire_Up. Reading both this and GearVR_Click in the frame of one
            // release runs the timing twice: the second read sees a gap near zero and returns 2.
            return GearVR_Fire_Up == 2;
        }
    }
    /// <summary>
    /// 获取源设备按键点击事件
    /// </summary>
    /// <returns> 0-没事件发生 1-单击 2-双击</returns>
    public static int GearVR_Fire_Up {
        get {
            int check = 0;
            // Returns 0 unless this frame has a Fire1 release on GearVR.
            if (isGearVR && Input.GetButtonUp("Fire1"))
            {
                
                // A gap over 0.3 s clears isdouble, so this release starts a new sequence. Trace:
                // releases at 1.0, 1.2, 1.4 and 2.0 s return 1, 2, 2 and 1, because isdouble stays
                // true until some gap exceeds 0.3 s.
                if ((Time.realtimeSinceStartup - m_LastMouseUpTime) > m_DoubleClickTime)
                {
                    isdouble = false;
                }
                

                // The first release of a sequence returns 1 and sets isdouble; every later release
                // within 0.3 s of the previous one returns 2.
                if (!isdouble)
                {
                    check =1;
                    isdouble = true;
                    Debug.Log(Time.realtimeSinceStartup + "  "+ m_LastMouseUpTime + "   " + m_DoubleClickTime +"单击");
                }
                else
                {
                    Debug.Log("双击");
                    check =2;
                }
                
                // Updated on every release, double clicks included, so the 0.3 s window is
                // measured from the latest release.
                m_LastMouseUpTime = Time.realtimeSinceStartup;
             }

        
            return check;
        }
    }
    /// <summary>
    /// Stays true after a release until a later release arrives more than m_DoubleClickTime after
    /// the one before it.
    /// </summary>
    static bool isdouble;
    /// <summary>
    /// Largest off-axis component of a unit-length drag that still counts as a straight swipe.
    /// </summary>
    const float m_SwipeWidth = 0.3f;
    /// <summary>
    /// Touch-pad positions are captured only when GearVR_Direction is read, so it must be read in
    /// the press frame as well as the release frame.
    /// </summary>
    static Vector2 m_MouseDownPosition;
    static Vector2 m_MouseUpPosition;
    /// <summary>
    /// Axis values from the previous DetectKeyboardEmulatedSwipe call, used so that a keyboard
    /// swipe fires only when an axis leaves zero.
    /// </summary>
    static float m_LastHorizontalValue;
    static float m_LastVerticalValue;
    public static SwipeDirection GearVR_Direction
    {
        get
        {
            SwipeDirection swipeDirection = SwipeDirection.NONE;
            if (isGearVR) {
                // If this property is not read in the press frame, the position of an earlier
                // press stays stored and is used for the next swipe.
                if (Input.GetButtonDown("Fire1"))
                {
                    // store the coords of our mouse down
                    m_MouseDownPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                }
                if (Input.GetButtonUp("Fire1"))
                {
                    // store the coords of our mouse up
                    m_MouseUpPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    // Only a release frame can produce a touch swipe.
                    swipeDirection = DetectSwipe();
                }
                // Falls back to the keyboard axes whenever no touch swipe was found, which also
                // refreshes their stored history on every such read.
                if(swipeDirection == SwipeDirection.NONE)
                {
                    swipeDirection = DetectKeyboardEmulatedSwipe();
                }
            }

            return swipeDirection;

        }
    }
    /// <summary>
    /// Classifies the drag by its unit direction: vertical if the absolute x is below 0.3,
    /// horizontal if the absolute y is below 0.3, with vertical tested first. Example: a drag of
    /// (10, 100) normalizes to about (0.10, 0.99) and gives UP, while (100, 100) gives (0.71,
    /// 0.71), fits neither band and returns NONE. A zero drag normalizes to zero, fails every sign
    /// test and returns NONE.
    /// </summary>
    private static SwipeDirection DetectSwipe()
    {
        var normalized = (m_MouseUpPosition - m_MouseDownPosition).normalized;
        var pureVertical = Mathf.Abs(normalized.x) < m_SwipeWidth;
        var pureHorizontal = Mathf.Abs(normalized.y) < m_SwipeWidth;

        if (normalized.y > 0f && pureVertical)
            return SwipeDirection.UP;
        else if (normalized.y < 0f && pureVertical)
            return SwipeDirection.DOWN;
        else if (normalized.x > 0f && pureHorizontal)
            return SwipeDirection.RIGHT;
        else if (normalized.x < 0f && pureHorizontal)
            return SwipeDirection.LEFT;

        return SwipeDirection.NONE;
    }

    /// <summary>
    /// Emits a direction only in the call where an axis goes from zero to non-zero, so a held key
    /// swipes once. Vertical wins when both axes start together: previous (0, 0) and current
    /// horizontal 0.2, vertical -0.1 returns DOWN.
    /// </summary>
    private static SwipeDirection DetectKeyboardEmulatedSwipe()
    {
        float horizontalValue = Input.GetAxis("Horizontal");
        float verticalValue = Input.GetAxis("Vertical");

        bool noHorizontalInputBefore = Mathf.Abs(m_LastHorizontalValue) < float.Epsilon;
        bool noVerticalInputBefore = Mathf.Abs(m_LastVerticalValue) < float.Epsilon;

        // History is stored before the checks, so a second call in the same frame sees non-zero
        // history and returns NONE.
        m_LastHorizontalValue = horizontalValue;
        m_LastVerticalValue = verticalValue;

        if (verticalValue > 0f && noVerticalInputBefore)
            return SwipeDirection.UP;
        else if (verticalValue < 0f && noVerticalInputBefore)
            return SwipeDirection.DOWN;
        else if (horizontalValue > 0f && noHorizontalInputBefore)
            return SwipeDirection.RIGHT;
        else if (horizontalValue < 0f && noHorizontalInputBefore)
            return SwipeDirection.LEFT;

        return SwipeDirection.NONE;
    }
}
