using UnityEngine;

public class MoneyAdd : MonoBehaviour {

	public int HaveMoney = 1;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Enemies pay out on disable only when killed with HP at 0 or less, not when they expire by
	/// lifetime.
	/// </summary>
	void OnDisable() {
		int HP = GetComponent<HumanCharacter>().HP;	
		bool dieBylifeTime = GetComponent<CharacterSystem>().dieByLifeTime;

		Debug.LogWarning("Zombie OnDestroy HP:" + HP);
		if (!dieBylifeTime && HP <= 0 ){
			// Passing false lets kill rewards count toward this play's take and toward the high
			// score.
			MoneyDisp.addMoney(this.HaveMoney, false);
		}
	}
}
