/*
 * Counts named move alerts for player 1 in the training room and logs each running total. OnEnable
 * subscribes to UFE.OnNewAlert and OnDisable removes the handler, so alerts arrive only while
 * enabled. The counters are never reset, so totals carry across a disable and enable.
 */
using UnityEngine;

public class PlayerCombo : MonoBehaviour {
	private int superJumpCount;
	private int powerHitCount;
	private int extremeFireBallCount;
	private int lightFireBallCount;
	private int superPunchCount;
	private int hoyokuSenCount;
	private int hyakuretSukyCount;

    #region Mono

	void OnEnable(){

		UFE.OnNewAlert += AlertMessageRecieved;
	}
		void AlertMessageRecieved(string newString, CharacterInfo player) {
		// Alerts for other players, other game modes or a null player are ignored.
		if (player != null && player.playerNum == 1 && UFE.gameMode == GameMode.TrainingRoom) {
			 // Exact, case-sensitive matches; any other text falls through with no effect.
			 if (newString == "Super Jump") {
					superJumpCount = superJumpCount + 1;
					// Logs the name and count with no separator, e.g. the second Super Jump prints
					// Super Jump2.
					print( newString+superJumpCount);
				}
			else if(newString == "Power Hit"){
					powerHitCount = powerHitCount + 1;
					print( newString+powerHitCount);
			}
			else if(newString == "Extreme FireBall"){
					extremeFireBallCount = extremeFireBallCount + 1;
					print( newString+extremeFireBallCount);
			}
			else if(newString == "Light FireBall"){
					lightFireBallCount = lightFireBallCount + 1;
					print( newString+lightFireBallCount);
			}
			else if(newString == "Super Punch"){
					superPunchCount = superPunchCount + 1;
					print( newString+superPunchCount);
			}
			else if(newString == "Hoyoku Sen"){
					hoyokuSenCount = hoyokuSenCount + 1;
					print( newString+hoyokuSenCount);
			}
			else if(newString == "Hyakuret Suky"){
					hyakuretSukyCount = hyakuretSukyCount + 1;
					print( newString+hyakuretSukyCount);
			}


		}
	}

    void OnDisable () {
        UFE.OnNewAlert -= AlertMessageRecieved;
    }
    #endregion
}
