/*
 * Turns raw keyboard, button and axis input into virtual buttons. KeyboardInputButton reads one
 * key, and VirtualInputDevice maps WASD and N/M to virtual codes for IsPushed. Separately, each
 * call to Update builds held and newly pressed bit masks from the "A" and "B" buttons and the
 * axes.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyboardInputButton : IInputButton
{
	private KeyCode keyCode;

	public KeyboardInputButton( KeyCode code ){
		keyCode = code;
	}

	public bool IsPushed(){
		return Input.GetKey (keyCode);
	}
}

public class VirtualInputDevice
{
	private Dictionary<int, IInputButton > keyboardButtons;
	private uint pushedButtonBits;
	private uint triggeredButtonBits;
	
	public VirtualInputDevice(){
		keyboardButtons = new Dictionary< int, IInputButton >();
		keyboardButtons.Add ( VirtualKeyCode.Left, new KeyboardInputButton( KeyCode.A ) );
		keyboardButtons.Add ( VirtualKeyCode.Right, new KeyboardInputButton( KeyCode.D ) );
		keyboardButtons.Add ( VirtualKeyCode.Up, new KeyboardInputButton( KeyCode.W ) );
		keyboardButtons.Add ( VirtualKeyCode.Down, new KeyboardInputButton( KeyCode.S ) );
		keyboardButtons.Add ( VirtualKeyCode.DigRight, new KeyboardInputButton( KeyCode.M ) );
		keyboardButtons.Add ( VirtualKeyCode.DigLeft, new KeyboardInputButton( KeyCode.N ) );
		pushedButtonBits = 0;
	}

	public bool IsPushed( int code ){
		return keyboardButtons[ code ].IsPushed ();
	}

	public void Update(){
		uint bits = 0;

		if( Input.GetButton ( "A" ) ){
			bits |= VirtualKeyCode.bit_DigLeft;
		}
		if( Input.GetButton ( "B" ) ){
			bits |= VirtualKeyCode.bit_DigRight;
		}

		float h = Input.GetAxisRaw ("Horizontal");
		float v = Input.GetAxisRaw ("Vertical");
		// Only axis values beyond half deflection count, so 0.3 on Horizontal sets no bit.
		if (h < -0.5f) {
			bits |= VirtualKeyCode.bit_Left;
		}
		if (h > 0.5f) {
			bits |= VirtualKeyCode.bit_Right;
		}
		if (v < -0.5f) {
			bits |= VirtualKeyCode.bit_Down;
		}
		if (v > 0.5f) {
			bits |= VirtualKeyCode.bit_Up;
		}

		// Newly pressed bits are those set now but not at the previous Update: held 0b0100
		// followed by 0b0101 gives triggered 0b0001.
		triggeredButtonBits = bits & ( ~pushedButtonBits );
		pushedButtonBits = bits;
	}

	public uint GetPushedBits(){
		return pushedButtonBits;
	}

	public uint GetTriggeredBits(){
		return triggeredButtonBits;
	}
}
