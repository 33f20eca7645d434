/*
 * Adds no behaviour to UITab; each override only calls the base method.
 */
using UnityEngine;
using Toolbox;

public class WeeklyTab : UITab {
    protected override void Awake(){
        base.Awake();
    }

    protected override void Start(){
        base.Start();
    }

    public override void Show(){
        base.Show();
    }
}
