/*
 * Fills a packet-reveal card for one of three packet kinds and sets an Animator bool named for the
 * kind. The episode and vehicle setters find the matching button on the corresponding swipe menu
 * for its sprites, and the matching progression record for its counts. They show progress as it
 * will stand after this packet: the text and the add bar use collected + 1, while the base bar
 * shows the current count. When that +1 reaches the needed count, the card enters its upgrade
 * state and sets stats flags.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class PacketContent: MonoBehaviour
{

	public Image icon;
	public Image iconUnlocked;
	public Image lockIcon;

	public RectTransform progressBar;
	public RectTransform progressBarAdd;

	public Text headerText;
	public Text levelText;
	public Text levelCountText;
	public Text progressBarText;
	public Text upgradeText;

	/// <summary>
	/// Width of a full bar, the same value as SelectButton's constant.
	/// </summary>
	private float PROGRESS_BAR_SIZE = 58;
	private string UNLOCKED_STRING = "Unlocked";
	private string NEW_LVL_STRING = "New Level";
	private string CHARACTER_STRING = "Character";
	private string NEW_PART_STRING = "New Custom Part";

	public Animator anim;

	private void Awake()
	{
		this.anim = this.GetComponent<Animator>();
	}
	
	public void setEpisodePacketContent( EpisodePacket packet )
	{

		// 0 is not taken into account since it is logically the same as in buttons
		for(int i = 1; i < UIManagerGame.instance.episodesPanel.GetComponent<SwipeScrollSnapMenu>().partitions.Length ; i++)
		{

			if( UIManagerGame.instance.episodesPanel.GetComponent<SwipeScrollSnapMenu>().partitions[i].GetComponent<EpisodeButton>().EpisodeCode == packet.EpisodeCode ){

				
				EpisodeButton episodeButton = UIManagerGame.instance.episodesPanel.GetComponent<SwipeScrollSnapMenu>().partitions[i].GetComponent<EpisodeButton>();
				
				// Counts are read before this packet is applied, hence the +1 below. Example: with
				// 2 of 3 collected the card shows "3/3", a base bar of 2/3 × 58 ≈ 38.7 and an add
				// bar of the full 58, and it unlocks.
				float componentsCollected = PlayerProgression.Episodes.Where(x => x.Code == packet.EpisodeCode).FirstOrDefault().PacketCount;
				float componentsNeeded = PlayerProgression.Episodes.Where(x => x.Code == packet.EpisodeCode).FirstOrDefault().PacketsNeeded;
				
				this.headerText.text = PlayerProgression.Episodes.Where(x => x.Code == packet.EpisodeCode).FirstOrDefault().Name;
				
				this.progressBarText.text =  ( componentsCollected + 1f ) + "/" + componentsNeeded;
				this.progressBar.sizeDelta = new Vector2((( componentsCollected ) / componentsNeeded) * PROGRESS_BAR_SIZE, this.progressBar.rect.height);
				this.progressBarAdd.sizeDelta = new Vector2((( componentsCollected + 1f ) / componentsNeeded) * PROGRESS_BAR_SIZE, this.progressBar.rect.height);
				
				// The card starts with the locked sprite. The unlocked sprite goes on iconUnlocked
				// only when this packet completes the set.
				this.icon.sprite = episodeButton.disabledSprite;
				
				// This is exact equality, so a count already at or past the target never triggers
				// the unlock.
				if ( componentsCollected + 1 == componentsNeeded )
				{
					this.lockIcon.enabled = false;
					this.iconUnlocked.sprite = episodeButton.enabledSprite;
					
					this.upgradeText.text = this.UNLOCKED_STRING;
					this.levelCountText.text = "0";
					
					this.anim.SetBool("Upgrade", true);
					
					// Only these two episode codes set unlock flags; other episodes just play the
					// upgrade.
					switch (packet.EpisodeCode)
					{
					case Enums.Episode.CanyonOne:
						PlayerProgression.Statsit.UnlockCanyon = true; break;
					case Enums.Episode.WinterOne:
						PlayerProgression.Statsit.UnlockWinter = true; break;
					default: break;
					}
				}
			}		
			
		}

		this.anim.SetBool( "Episode", true );
	}

	public void setVehiclePacketContent( CarPacket packet )
	{
		// 0 is not taken into account since it is logically the same as in buttons
		for(int i = 1; i < UIManagerGame.instance.vehiclesPanel.GetComponent<SwipeScrollSnapMenu>().partitions.Length; i++)
		{
			
			if( UIManagerGame.instance.vehiclesPanel.GetComponent<SwipeScrollSnapMenu>().partitions[i].GetComponent<VehicleButton>().VehicleCode == packet.VehicleCode ){
				
				VehicleButton vehicleButton = UIManagerGame.instance.vehiclesPanel.GetComponent<SwipeScrollSnapMenu>().partitions[i].GetComponent<VehicleButton>();
				
				float componentsCollected;
                float componentsNeeded;
                // An upgrade packet measures the vehicle's UI level against the max level. Any
                // other packet type measures collected packets against the needed count.
                if( packet.PacketCode == Enums.CarPacketType.CarUpdate ){
				componentsCollected = PlayerProgression.Vehicles.Where(x => x.GetID() == packet.VehicleCode).FirstOrDefault().UILevel;
				componentsNeeded = Constants.VEHICLE_MAX_LEVEL;
                   }else{
				componentsCollected = PlayerProgression.Vehicles.Where(x => x.GetID() == packet.VehicleCode).FirstOrDefault().PacketCount;
                componentsNeeded = PlayerProgression.Vehicles.Where(x => x.GetID() == packet.VehicleCode).FirstOrDefault().PacketsNeeded;
                    }
                
                
				this.headerText.text = PlayerProgression.Vehicles.Where(x => x.GetID() == packet.VehicleCode).FirstOrDefault().Name.ToString();
				
				this.progressBarText.text =  ( componentsCollected + 1f ) + "/" + componentsNeeded;
				this.progressBar.sizeDelta = new Vector2((( componentsCollected ) / componentsNeeded) * PROGRESS_BAR_SIZE, this.progressBar.rect.height);
				this.progressBarAdd.sizeDelta = new Vector2((( componentsCollected + 1f ) / componentsNeeded) * PROGRESS_BAR_SIZE, this.progressBar.rect.height);
				
				
				// Upgrade packets show the unlocked sprite and the current UI level, and set an
				// unlock flag for three vehicle codes. Other packet types show the locked sprite.
				if( packet.PacketCode == Enums.CarPacketType.CarUpdate ){
					this.lockIcon.enabled = false;
					icon.sprite = vehicleButton.enabledSprite;
					levelCountText.text = PlayerProgression.Vehicles.Where(x => x.GetID() == packet.VehicleCode).FirstOrDefault().UILevel.ToString();
					
					switch( packet.VehicleCode ){
					case Enums.Vehicle.Second:
						PlayerProgression.Statsit.UnlockMonster = true;
						break;
					case Enums.Vehicle.Third:
						PlayerProgression.Statsit.UnlockThunder = true;
						break;
					case Enums.Vehicle.Fourth:
						PlayerProgression.Statsit.UnlockRally = true;
						break;
					default: break;
					}
					
				}else{
					icon.sprite = vehicleButton.disabledSprite;
				}
				
				// Reaching the target shows the new-level text. For a key packet, that text is
				// replaced with the unlocked text and the unlocked sprite is shown.
				if ( componentsCollected + 1 == componentsNeeded )
				{
					this.upgradeText.text = this.NEW_LVL_STRING;
					this.anim.SetBool("Upgrade", true);
					
					if( packet.PacketCode == Enums.CarPacketType.CarKey ){
						this.lockIcon.enabled = false;
						this.iconUnlocked.sprite = vehicleButton.enabledSprite;
						this.upgradeText.text = this.UNLOCKED_STRING;
					}
				}
				
			}			
		}

		this.anim.SetBool( "Vehicle", true );
	}

	public void setCharacterPacketContent( CharacterPacket packet )
	{
		this.headerText.text = this.CHARACTER_STRING;
		
		// Hide unsused
		this.levelText.enabled = false;
		this.levelCountText.enabled = false;	
		this.lockIcon.enabled = false;
		
		this.progressBarText.text =  this.NEW_PART_STRING;
		// GetComponentInParent checks the object itself first, so this is the text's own
		// RectTransform. It is moved below center and widened to 80 to fit the longer text.
		RectTransform progBarText = this.progressBarText.GetComponentInParent<RectTransform>();
		progBarText.localPosition = new Vector2( 0.0f, -25.0f );
		progBarText.sizeDelta = new Vector2(80f, progBarText.rect.height);

		this.anim.SetBool( "Character", true );
	}

	/// <summary>
	/// Destroys the card's whole GameObject, not just this component.
	/// </summary>
	public void selfDestruction()
	{
		Destroy(this.gameObject);
	}
}
