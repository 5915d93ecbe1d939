using UnityEngine;
using Make = Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The dojo: the combat rig, DojoController with its hint panel, full-counter mission and
        /// exit button (the pole and the puncher come from Enemies/PoleStick and
        /// Enemies/PoleStickPunch), and the full-counter tutorial's popups.
        /// </summary>
        static void BuildDojo()
        {
            var rig = CombatRig.Make();
            var c = rig.Canvas.transform;

            var dojo = Make.Ui("Dojo", c).AddComponent<DojoController>();
            dojo.BasicPanel = Make.Ui("BasicTutorial", dojo.transform, false);
            dojo.TextStep = Make.Text("Step", dojo.BasicPanel.transform);
            dojo.FCPanel = Make.Ui("FullCounterMission", dojo.transform, false);
            Make.Text("Mission", dojo.FCPanel.transform, "Hit the puncher with full counters");
            dojo.TextHitFC = Make.Text("Hits", dojo.FCPanel.transform);
            dojo.ExitButton = Make.Label("ExitButton", dojo.transform, "Exit").transform.parent.gameObject;
            dojo.ExitButton.SetActive(false);

            // Last: its Awake starts the basic or full-counter tutorial on the objects above.
            var tc = Make.Add<TutorialController>("Tutorial");
            tc.PopUpText = Make.Ui("PopUpText", c, false);
            Make.Text("Title", tc.PopUpText.transform, "Full Counter");
            Make.Text("Text", tc.PopUpText.transform, "Tap to block just before the punch lands");
            Make.Label("OK", tc.PopUpText.transform, "OK");
            tc.PopUpStay = Make.Ui("PopUpStay", c, false);
            Make.Text("Text", tc.PopUpStay.transform, "Mission complete");
            Make.Label("Continue", tc.PopUpStay.transform, "Stay");
            Make.Label("Exit", tc.PopUpStay.transform, "Exit");
            TutorialHints(tc);
        }
    }
}
