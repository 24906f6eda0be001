/*
 * Draws three lightning lines between two points using child LineRenderers, and scales the line
 * widths with the local scale passed to OnLocalScaleChange.
 */
using UnityEngine;

class noteLightNing : MBAutoScale {

    LineRenderer lR1, lR2, lR3;

    public float offset = 0.5f;

    void Awake() {

        foreach (Transform child in gameObject.transform) {

            switch(child.name) {

                case "shandian01":
                    lR1 = child.GetComponent<LineRenderer>();
                    continue ;
                case "shandian02":
                    lR2 = child.GetComponent<LineRenderer>();
                    continue ;
                case "shandian03":
                    lR3 = child.GetComponent<LineRenderer>();
                    continue ;
            }
        }
    }

    public void SetPosition(Vector3 pos1, Vector3 pos2) {

        lR1.SetPosition(0, pos1);
        lR1.SetPosition(1, pos2);

        // The outer lines get opposite vertical offsets at each end, so they cross at the
        // midpoint. With offset 0.5, from (0,0,0) to (10,0,0), lR2 runs from y 0.5 to -0.5 and lR3
        // from y -0.5 to 0.5, crossing at x 5.
        lR2.SetPosition(0, pos1 + new Vector3(0, offset, 0));
        lR2.SetPosition(1, pos2 + new Vector3(0, - offset, 0));

        lR3.SetPosition(0, pos1 + new Vector3(0, - offset, 0));
        lR3.SetPosition(1, pos2 + new Vector3(0, offset, 0));
    }

    public override void OnLocalScaleChange(float localScale) {
        _onValueChange(localScale);
    }

    private void _onValueChange(float value) {
        // Start and end widths are equal; a localScale of 2 gives widths of 0.8, 0.6 and 1.4.
        lR1.SetWidth(value * 0.4f, value * 0.4f);
        lR2.SetWidth(value * 0.3f, value * 0.3f);
        lR3.SetWidth(value * 0.7f, value * 0.7f);
    }
}
