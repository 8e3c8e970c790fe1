/*
 * Looks up a LeftRightButtonInput once when none is assigned, then logs its digital horizontal
 * axis every frame.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

public class Test : MonoBehaviour {
    public BaseInput input;

	void Start () {
	
	}
	
	void Update () {
        if(input == null)
            input = FindObjectOfType<LeftRightButtonInput>();
        Debug.Log(input.HorizontalAxisDigital);
	}
}
