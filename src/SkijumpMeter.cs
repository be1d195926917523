using System;
using UnityEngine;
using UnityEngine.UI;

public class SkijumpMeter : MonoBehaviour
    {
        public Text currentScore;               // the 'Text' component that comes with Unity
        public Text bestScore;

        private Car carController;             // the car's controller
        private float jumpLength;               // distance total jumplength between take off and landing
        private float bestJump;                 // Longest score achieved, or actually "Skijump Record".

        
        private bool landRegistered;            // has the end of the jump been registered?
        private bool jumpRegistered;            // has the start of the jump been registered?
        private float jumpPositionX;            // the car's take off position.


        private Animator anim;

        private void Start()
        {
	        anim = GetComponent<Animator>();
				
			bestJump = PlayerProgression.LongJumpRecord; 
			
			bestScore.text = "Best " + bestJump.ToString("F1") + "m";

			try{
        		carController = GameObject.FindGameObjectWithTag("Player").GetComponent<Car>();
        	}
        	catch(Exception e){
        		Debug.Log("couldn't find player object: " + e.Message);
        	}
        }

        private void UpdateText()
        {
            jumpLength = CalculateDistance (jumpPositionX, carController.transform.position.x);
            
            if (jumpLength < 0) {
            	jumpLength = 0;
            }

			currentScore.text = jumpLength.ToString("F0");  // sets the text on the current score.
        }
        
        void Update()
        {
            if (CarInfo.playerJumped && !CarInfo.playerLanded) //if it's in the air..
            {				

                if (jumpRegistered == false) //and the player just left the ground
                {
                    jumpPositionX = carController.transform.position.x;    // get the position of the car
                    
                    //reset bools
                    jumpRegistered = true;
                    landRegistered = false;
                    
                    //start checking the player position
                    InvokeRepeating("UpdateText", 0.1f, 0.1f);
                }
            }
            else //if the player already landed
            {                                          
                if (CarInfo.playerLanded == true && landRegistered == false) //and land position is not done registering
                {   
                    //cancel invoking the score

                    CancelInvoke("UpdateText");
                    
                    jumpLength = (float) Math.Round(CalculateDistance (jumpPositionX, carController.transform.position.x),1);

                    if(jumpLength < 0){
                        jumpLength = 0;
                    }
                                        
                    currentScore.text = jumpLength.ToString("F0");

                    PlayerProgression.Statsit.MetersJumped += jumpLength;
                    CarInfo.metersJumped += jumpLength;
                    CheckRecord(jumpLength);
                    
                    //reset bools
                    landRegistered = true;
                    jumpRegistered = false;

                    jumpLength = 0; //Reset
                }
            }

        }

        private static float CalculateDistance(float startPosition, float currentPosition)
        {
            return (currentPosition - startPosition) / Constants.DISTANCE_DIVIDER;   //Calculation to put the distance in measurements
        }


		private void CheckRecord(float jump)
		{

			if (jump > bestJump)
			{
				PlayerProgression.LongJumpRecord = jump;
				bestJump = jump;									
				bestScore.text = "Best " + jump.ToString("F1") + "m"; 				
				anim.SetTrigger("New Best");
			}
			else{
				anim.SetTrigger("Score");
			}
				

		}
    }
