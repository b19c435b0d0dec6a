/*
 * Controls the player's fighter for the current round of a team battle. OnEnable picks the fighter
 * for NinjaInfoManager.nowRoundNum from the player's lineup, chooses its projectile style and
 * copies that round's stats. It then fills the fighter's energy and starts an attack loop that
 * fires every attackSpeed seconds while BattleManager.battleCondition is "play". NinjaReduceEnergy
 * takes incoming hits after an avoid roll. Once energy runs out, it records the round as 2 in
 * roundResult, advances nowRoundNum and calls BattleManager.RoundSetting.
 */
using SimpleJSON;
using SA.Common.Pattern;
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class NinjaControlMine : MonoBehaviour
{
		/// <summary>
		/// Round number counted from 1; each per-round lookup uses nowRoundNum - 1, so round 1
		/// reads index 0.
		/// </summary>
		private int nowRoundNum;
		private int nowPlayNinjaNum;
		private tk2dSprite ninjaSprite;
		public tk2dUIProgressBar ninjaEnergybar;

		private float attackSpeed;
		private long ninjaPower;
		private int ninjaLevel;
		private long ninjaEnergy;
		private long ninjaNowEnergy;
		/// <summary>
		/// Critical and avoid chances out of 1000: a Random.Range(0, 1000) roll of 0 to 999
		/// succeeds when it is below the value. So 150 means 15%, and 1000 or more always succeeds.
		/// </summary>
		private long criticalNum;
		private long avoidNum;
		private string attackSpriteType;
		private GameObject nowAttackObject;
		
		private BattleManager battleManagerScript;

		// Use this for initialization
		void Start ()
		{

		}

		/// <summary>
		/// Runs on every enable, so switching the object on again reloads the fighter and stats for
		/// whichever round is current and starts a new attack loop.
		/// </summary>
		void OnEnable ()
		{
				battleManagerScript = GameObject.Find ("BattleManager").GetComponent<BattleManager> ();
				
				ninjaSprite = GetComponent<tk2dSprite> ();
				
				NinjaMemberSetting ();
				AttackPlay ();
		}
		
		void NinjaMemberSetting ()
		{
		
				ninjaEnergybar.Value = 1.0f;
		
				nowRoundNum = NinjaInfoManager.Instance.nowRoundNum;
				// The lineup entry for this round is the fighter id and names the sprite, e.g. id
				// 7 shows "ninja7" and uses "ninja7_1" as its attack frame.
				nowPlayNinjaNum = NinjaInfoManager.Instance.ninjaTeamPositionData [nowRoundNum - 1];
		
				ninjaSprite.SetSprite ("ninja" + nowPlayNinjaNum.ToString ());
		
				// Fighter ids map to projectile styles; ids not listed, such as 3, get "circle".
				if (nowPlayNinjaNum == 1 || nowPlayNinjaNum == 8 || nowPlayNinjaNum == 13 || nowPlayNinjaNum == 21) {


						attackSpriteType = "sword_pink";

				} else if (nowPlayNinjaNum == 5 || nowPlayNinjaNum == 9 || nowPlayNinjaNum == 23) {



						attackSpriteType = "sword_blue";

				} else if (nowPlayNinjaNum == 4 ) {


						attackSpriteType = "shuriken";

				} else if (nowPlayNinjaNum == 2 || nowPlayNinjaNum == 17) {


						attackSpriteType = "bomb";

				} else if (nowPlayNinjaNum == 7 ) {


						attackSpriteType = "rocket";	
						
				} else if (nowPlayNinjaNum == 10 ) {


						attackSpriteType = "vball";	
						
				} else if (nowPlayNinjaNum == 11 ) {


						attackSpriteType = "music";	
						
				} else if (nowPlayNinjaNum == 14 ) {

					attackSpriteType = "burger";	
						
				} else if (nowPlayNinjaNum == 22 ) {

					attackSpriteType = "bball";	

				} 		else {

						attackSpriteType = "circle";

				}
		
				// StatSetting must run before the copy below, because it is what sets ninjaEnergy.
				StatSetting ();
		
				ninjaNowEnergy = ninjaEnergy;

		}
		
		
		void StatSetting ()
		{
		
				// Stats are taken by round index, the same index as the lineup, so they belong to
				// the fighter chosen for this round.
				ninjaPower = NinjaInfoManager.Instance.myNinjaAttack [nowRoundNum - 1];
				ninjaEnergy = NinjaInfoManager.Instance.myNinjaEnergy [nowRoundNum - 1];
				attackSpeed = NinjaInfoManager.Instance.myNinjaSpeed [nowRoundNum - 1];
				criticalNum = NinjaInfoManager.Instance.myNinjaCritical [nowRoundNum - 1];
				avoidNum = NinjaInfoManager.Instance.myNinjaAvoid [nowRoundNum - 1];
		
				Debug.Log (ninjaPower + " / " + ninjaEnergy + " / " + attackSpeed + " / " + criticalNum + " / " + avoidNum);
		
		}
		

	void AttackPlay ()
		{
				// Started by name; each NinjaAttackPlay ends by calling AttackPlay again, which
				// keeps one cycle following another.
				StartCoroutine ("NinjaAttackPlay");
		}
		
		IEnumerator NinjaAttackPlay ()
		{
				// Outside "play" nothing is fired, but the cycle still waits and reschedules
				// itself, so attacks resume once the state is "play" again.
				if (battleManagerScript.battleCondition == "play") {

						
						// These six styles fly as parabolas; sword, shuriken and circle use the
						// linear projectile.
						if (attackSpriteType == "bomb" || attackSpriteType == "rocket" || attackSpriteType == "vball" || attackSpriteType == "music" || attackSpriteType == "burger" || attackSpriteType == "bball") {
								
								

								float attackX = this.gameObject.transform.position.x;
								float attackY = this.gameObject.transform.position.y;
			
								Vector3 newPos = new Vector3 (attackX, attackY - 0.2f, 0.0f);
				
								nowAttackObject = Instantiate (battleManagerScript.attackObject_Parabola, newPos, Quaternion.identity) as GameObject;
								
								BattleAttackParabola battleAttackParabolaScript = nowAttackObject.GetComponent<BattleAttackParabola> ();
								
								int criticalExam = Random.Range (0, 1000);
								
								// A critical doubles the power. For example, power 40 with
								// criticalNum 100 sends 80 marked "yes" on rolls 0 to 99, a 10%
								// chance.
								if (criticalExam < criticalNum) {
										
										battleAttackParabolaScript.attackPower = ninjaPower * 2;
										battleAttackParabolaScript.criticalCheck = "yes";
										
								} else {
										
										battleAttackParabolaScript.attackPower = ninjaPower;
										battleAttackParabolaScript.criticalCheck = "no";
										
								}

								battleAttackParabolaScript.attackSpriteType = attackSpriteType;
								// "mine" marks the projectile as fired by the player's side;
								// NinjaControlOpp uses "opp".
								battleAttackParabolaScript.genNinja = "mine";
								

						} else {
								
								
								float attackX = this.gameObject.transform.position.x;
								float attackY = this.gameObject.transform.position.y;
			
								Vector3 newPos = new Vector3 (attackX, attackY - 0.2f, 0.0f);
				
								nowAttackObject = Instantiate (battleManagerScript.attackObject_Linear, newPos, Quaternion.identity) as GameObject;
								
								BattleAttackLinear battleAttackLinearScript = nowAttackObject.GetComponent<BattleAttackLinear> ();
								
								int criticalExam = Random.Range (0, 1000);
								
								if (criticalExam < criticalNum) {
										
										battleAttackLinearScript.attackPower = ninjaPower * 2;
										battleAttackLinearScript.criticalCheck = "yes";
										
								} else {
										
										battleAttackLinearScript.attackPower = ninjaPower;
										battleAttackLinearScript.criticalCheck = "no";
										
								}
								
								battleAttackLinearScript.attackSpriteType = attackSpriteType;
								battleAttackLinearScript.genNinja = "mine";
								
						}
						
						
						ninjaSprite.SetSprite ("ninja" + nowPlayNinjaNum.ToString () + "_1");
						SoundManager.Instance.PlaySound (SoundManager.Instance.ninjaAttack_pvp);
						// The attack frame shows for 0.2 s before the wait below, so with
						// attackSpeed 1.0 an attacking cycle takes 1.2 s.
						yield return new WaitForSeconds (0.2f);
						ninjaSprite.SetSprite ("ninja" + nowPlayNinjaNum.ToString ());
				}
				
				
				yield return new WaitForSeconds (attackSpeed);
				
				AttackPlay ();
		}

		void NinjaReduceEnergy (long attackNum)
		{
				int avoidExam = Random.Range (0, 1000);
				
				// An avoid roll below avoidNum lets the hit pass with no loss of energy.
				if (avoidExam < avoidNum) {
				
						float avoidX = this.gameObject.transform.position.x;
						float avoidY = this.gameObject.transform.position.y + 0.3f;
						
						Vector3 newPos = new Vector3 (avoidX, avoidY, 0.0f);
				
				} else if (battleManagerScript.battleCondition == "play") {
								
						// Energy only drops while the battle is in "play"; e.g. 100 energy hit for
						// 30 leaves 70 and a bar of 0.7.
						ninjaNowEnergy = ninjaNowEnergy - attackNum;


						if (ninjaNowEnergy <= 0) {
								
								// Running out loses the round for the player (2). nowRoundNum is
								// raised before RoundSetting so the next round's setup reads the
								// new number.
								NinjaInfoManager.Instance.roundResult [nowRoundNum - 1] = 2;
								NinjaInfoManager.Instance.nowRoundNum++;
								battleManagerScript.RoundSetting ();
								
						}

						float nowHp = (float)ninjaNowEnergy / (float)ninjaEnergy;
						ninjaEnergybar.Value = nowHp;

						// Picks one of the first three damage sounds, since Random.Range(0, 3)
						// returns 0, 1 or 2.
						int damageSoundPick = Random.Range (0, 3);
						SoundManager.Instance.PlaySound (SoundManager.Instance.damageSound_pvp [damageSoundPick]);

				}
		}

		void CriticalDamageCheck (string critical)
		{
		
				if (critical == "yes") {
				
						float criticalX = this.gameObject.transform.position.x;
						float criticalY = this.gameObject.transform.position.y + 0.3f;
						
						Vector3 newPos = new Vector3 (criticalX, criticalY, 0.0f);
				
				}
		}






		void Update ()
		{
	
	
	
		}
}
