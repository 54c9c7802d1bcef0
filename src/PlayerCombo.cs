using UnityEngine;

public class PlayerCombo : MonoBehaviour {
	private int scount;
	private int pcount;
	private int ecount;
	private int lcount;
	private int spcount;
	private int hocount;
	private int hycount;

    #region Mono

	void OnEnable(){

		UFE.OnNewAlert += AlertMessageRecieved;
	}
		void AlertMessageRecieved(string newString, CharacterInfo player) {
		// Only player 1's alerts in the training room are counted; null players, other players and
		// other modes are ignored.
		if (player != null && player.playerNum == 1 && UFE.gameMode == GameMode.TrainingRoom) {
			 // Alert names must match exactly, including case; any other alert is not counted.
			 if (newString == "Super Jump") {
					scount = scount + 1;
					print( newString+scount);
				}
			else if(newString == "Power Hit"){
					pcount = pcount + 1;
					print( newString+pcount);
			}
			else if(newString == "Extreme FireBall"){
					ecount = ecount + 1;
					print( newString+ecount);
			}
			else if(newString == "Light FireBall"){
					lcount = lcount + 1;
					print( newString+lcount);
			}
			else if(newString == "Super Punch"){
					spcount = spcount + 1;
					print( newString+spcount);
			}
			else if(newString == "Hoyoku Sen"){
					hocount = hocount + 1;
					print( newString+hocount);
			}
			else if(newString == "Hyakuret Suky"){
					hycount = hycount + 1;
					print( newString+hycount);
			}


		}
	}

    /// <summary>
    /// Pairs with OnEnable so a disabled component gets no callbacks; counters keep their values
    /// when re-enabled.
    /// </summary>
    void OnDisable () {
        UFE.OnNewAlert -= AlertMessageRecieved;
    }
    #endregion
}
