/*
 * Opens up to five packets per session. Each open fires the static sound event, triggers the
 * animation, and decrements both the stored packet count and the local counter. It also reports
 * the click and stamps the session time. ResetPacket restores five and clears the empty state.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PacketButton : MonoBehaviour
{

	public Text packetsCountText;
	public delegate void OpenStuff();
    public static event OpenStuff OnOpenSound;
	private int packetsAvailable;
	private Animator anim;

	void Start()
	{
		this.anim = this.GetComponent<Animator>();
		this.packetsAvailable = 5;
	}

	public void OpenPacket()
	{
		if(this.packetsAvailable > 0)
		{
            PacketButton.OnOpenSound();
			this.anim.SetTrigger( "Open" );

			PlayerProgression.PacketCount--;
			this.packetsAvailable--;
			this.packetsCountText.text = this.packetsAvailable.ToString();
			
			GameEvents.instance.OnPacketButtonClick();
			
			PlayerProgression.LastPacketSession = DateTime.Now;
			
			// At zero the Empty flag is set, and further opens do nothing until ResetPacket.
			if(this.packetsAvailable <= 0)
			{
				this.anim.SetBool( "Empty", true );
			}
		}
	}
	
	public void ResetPacket()
	{
		this.anim.SetBool( "Empty", false );
		this.packetsAvailable = 5;
		this.packetsCountText.text = this.packetsAvailable.ToString();
	}

	public void DisappearPacket()
	{
		this.gameObject.SetActive( false );
	}

}
