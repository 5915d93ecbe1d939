using UnityEngine;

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

            var dojo = Build.Ui("Dojo", c).AddComponent<DojoController>();
            dojo.BasicPanel = Build.Ui("BasicTutorial", dojo.transform, false);
            dojo.TextStep = Build.Text("Step", dojo.BasicPanel.transform);
            dojo.FCPanel = Build.Ui("FullCounterMission", dojo.transform, false);
            Build.Text("Mission", dojo.FCPanel.transform, "Hit the puncher with full counters");
            dojo.TextHitFC = Build.Text("Hits", dojo.FCPanel.transform);
            dojo.ExitButton = Build.Label("ExitButton", dojo.transform, "Exit").transform.parent.gameObject;
            dojo.ExitButton.SetActive(false);

            // Last: its Awake starts the basic or full-counter tutorial on the objects above.
            var tc = Build.Add<TutorialController>("Tutorial");
            tc.PopUpText = Build.Ui("PopUpText", c, false);
            Build.Text("Title", tc.PopUpText.transform, "Full Counter");
            Build.Text("Text", tc.PopUpText.transform, "Tap to block just before the punch lands");
            Build.Label("OK", tc.PopUpText.transform, "OK");
            tc.PopUpStay = Build.Ui("PopUpStay", c, false);
            Build.Text("Text", tc.PopUpStay.transform, "Mission complete");
            Build.Label("Continue", tc.PopUpStay.transform, "Stay");
            Build.Label("Exit", tc.PopUpStay.transform, "Exit");
        }
    }
}
