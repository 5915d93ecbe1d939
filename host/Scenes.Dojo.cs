using UnityEngine;
using Make = Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The dojo: the combat rig and DojoController with its hint panel, full-counter mission and
        /// exit button (the pole and the puncher come from Enemies/PoleStick and
        /// Enemies/PoleStickPunch).
        /// </summary>
        static void BuildDojo()
        {
            var rig = CombatRig.Make();

            var dojo = Make.Ui("Dojo", rig.Canvas.transform).AddComponent<DojoController>();
            dojo.BasicPanel = Make.Ui("BasicTutorial", dojo.transform, false);
            dojo.TextStep = Make.Text("Step", dojo.BasicPanel.transform);
            dojo.FCPanel = Make.Ui("FullCounterMission", dojo.transform, false);
            dojo.TextHitFC = Make.Text("Hits", dojo.FCPanel.transform);
            dojo.ExitButton = Make.Hidden("ExitButton", dojo.transform);

            // Last: its Awake starts the basic or full-counter tutorial on the objects above.
            TutorialHints(Make.Add<TutorialController>("Tutorial"));
        }
    }
}
