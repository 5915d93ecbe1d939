/*
 * Runs the timed swipe window of a full counter. InitCombo starts a countdown that Update ticks
 * down and shows in the UI. Each swipe given to AddCombo is matched at _positionCombo against the
 * patterns in _ComboList, with _breakcombo marking patterns the swipes have left. Every swipe
 * lands in _DirectionCombos, and finished patterns land in ListComboExecuted. When time runs out
 * EndCombo closes the visuals. StartCooldownCombo then turns the record into ability damage, and
 * timed calls apply that damage and reset this component and the flags it sets on
 * CombatGameController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ComboSystem : MonoBehaviour
{
    public AbilityComboController AC_Controller;
    public Transform _spawnEnemyFeedback;
    public SwipeDirection swipeDirection;
     [SerializeField]
    public _Combos[] _ComboList;
    /// <summary>
    /// Index of the next expected swipe, shared by all patterns, so they are compared in lockstep
    /// from the first swipe after a reset.
    /// </summary>
    public int _positionCombo;
    public int _ExecuteCombos;
    /// <summary>
    /// One flag per pattern in _ComboList. True means the current swipe sequence no longer fits
    /// that pattern, or the pattern has already been completed.
    /// </summary>
    public bool[] _breakcombo = new bool[2];
    public List<SwipeDirection> _DirectionCombos;
    /// <summary>
    /// IDs of completed patterns in the order they finished; CooldownCombo uses each ID as an index
    /// into _ComboList.
    /// </summary>
    public List<int> ListComboExecuted;
    /// <summary>
    /// Loop bound for _ComboList and _breakcombo, which are read at indices 0 to _numberCombos - 1.
    /// </summary>
    private int _numberCombos = 3;
    private bool GoodCombo;
    /// <summary>
    /// Set when a pattern has just completed while a longer one still fits, so the next swipe
    /// decides whether to extend the longer one or start over.
    /// </summary>
    public bool MakedCombo;
    public bool Active;
    public float CurrentTime;
    public UnityEngine.UI.Text TextCombos;
    public UnityEngine.UI.Text TextCombos2;
    public UnityEngine.UI.Text TextCombos3;
    private bool EndPost;
    private bool EndDamage;
    /// <summary>
    /// Half of the summed combo damage, held between CooldownCombo and CooldownHit.
    /// </summary>
    private float TempDmg;
    private float timeTotal;
    public GameObject Fade;
    public GameObject CanvasArrow;
    public GameObject PositionArrow;
    void Start()
    {
        InitVariables();

    }

    // Update is called once per frame
    void Update()
    {
        // The countdown runs only while the window is open. Active is cleared before EndCombo, so
        // the end runs once per window.
        if (Active)
        {
            CurrentTime -= Time.deltaTime;
            CombatGameController.instance._UICController.UpdateCooldownCombo(timeTotal, CurrentTime);
            if (CurrentTime <= 0)
            {
                Active = false;
                EndCombo();
            }
        }
    }
    private void InitVariables()
    {
        ResetBreakCombo();
    }
    /// <summary>
    /// Clears the whole window record, not only the pattern flags, and hands combat back by setting
    /// _CombatActive true. CooldownEndCombo calls it only after CooldownCombo has read the lists.
    /// </summary>
    private void ResetBreakCombo()
    {
        ResetNextCombo();
        Active = false;
        ListComboExecuted.Clear();
        _ExecuteCombos = 0;
        _DirectionCombos.Clear();
        CombatGameController.instance.setActiveCombo(true);
    }
    private void ResetNextCombo()
    {
        for (int b = 0; b < _numberCombos; b++)
        {
            _breakcombo[b] = false;
        }
        _positionCombo = 0;
    }
    public void AddCombo(SwipeDirection _SwipeDirection)
    {
        swipeDirection = _SwipeDirection;
        // A swipe outside an open window is stored in swipeDirection and otherwise ignored.
        if (Active)
        {
            // Example with A = UP,DOWN and B = UP,DOWN,LEFT: after UP and DOWN, A is recorded
            // while B still fits, so MakedCombo is set at position 2. A following LEFT fits B, so
            // A's ID is removed and B is recorded instead. A following UP fits nothing, so A
            // stays, the flags reset and UP starts a new sequence.
            if (MakedCombo)
            {
                MakedCombo = false;
                if (CheckCombo(_SwipeDirection))
                {
                    if (ListComboExecuted.Count > 0)
                    {
                        ListComboExecuted.RemoveAt(ListComboExecuted.Count - 1);
                    }
                    CheckComboAdd(_SwipeDirection);
                }
                else
                {
                    PaintComboSucces();
                    ResetNextCombo();
                    CheckComboAdd(_SwipeDirection);
                }
            }
            else
            {
                CheckComboAdd(_SwipeDirection);
            }
        }
    }
    private void CheckComboAdd(SwipeDirection _SwipeDirection)
    {
        // A matching swipe draws its arrow and advances the position. If a pattern ends here and
        // none remains, the flags reset and the arrows clear after 0.25 s; otherwise MakedCombo
        // waits on the next swipe.
        if (CheckCombo(_SwipeDirection))
        {
            PaintDirectionFeedback(_SwipeDirection);
            if (CheckEndCombo())
            {
                if (!CheckOneMoreCombo())
                {
                    ResetNextCombo();
                    PaintComboSucces();
                    Invoke("RemoveAllParticle",.25f);
                }
                else
                {
                    MakedCombo = true;
                    _positionCombo++;
                }
            }
            else
            {
                _positionCombo++;
            }
            _ExecuteCombos++;
            _DirectionCombos.Add(_SwipeDirection);
            CombatGameController.instance._player.GetComponent<Player>().StartAnimCombo((int)_SwipeDirection);
        }
        // When every pattern is broken, the sequence restarts at position 0 and the arrows are
        // removed at once, but the swipe is still animated and counted toward damage.
        if (!CheckResetBreakCombo())
        {
            RemoveAllParticle();
            ResetNextCombo();
            CombatGameController.instance._player.GetComponent<Player>().StartAnimCombo((int)_SwipeDirection);
            _ExecuteCombos++;
            _DirectionCombos.Add(_SwipeDirection);
        }
    }
    private bool CheckResetBreakCombo()
    {

        for (int b = 0; b < _numberCombos; b++)
        {
            if (!_breakcombo[b])
            {
                return true;
            }
        }
        return false;
    }
    private bool CheckCombo(SwipeDirection _SwipeDirection)
    {
        bool matched = false;
        for (int b = 0; b < _numberCombos; b++)
        {
            // A pattern shorter than the current position is skipped, neither matching nor
            // breaking. A mismatch breaks a pattern for the rest of this sequence.
            if (!_breakcombo[b] && (_ComboList[b]._Combo.Length > _positionCombo) )
            {
                if (_ComboList[b]._Combo[_positionCombo] == _SwipeDirection)
                {
                    matched = true;
                }                
                else
                {
                    _breakcombo[b] = true;
                }
            }
        }
        if (matched)
        {
            return true;
        }
        return false;


    }
    private bool CheckEndCombo()
    {
        for (int b = 0; b < _numberCombos; b++)
        {
            // Only the first unbroken pattern ending at this position is recorded, and it is
            // broken at once so it cannot be recorded twice.
            if (!_breakcombo[b] && (_ComboList[b]._Combo.Length - 1 == _positionCombo))
            {

                ListComboExecuted.Add(_ComboList[b].ID);
                _breakcombo[b] = true;

                return true;
            }
        }
        return false;
    }
    private bool CheckOneMoreCombo()
    {
        int present = 0;
        for (int b = 0; b < _numberCombos; b++)
        {
            if (!_breakcombo[b])
            {
                present++;
            }
        }
        return (present > 0);
    }
    public void FadeBlack(bool fadeIn)
    {
        if (fadeIn)
        {
            StartCoroutine(FadeFunction(0, 1, 0.35f));
        }
        else
        {
            StartCoroutine(FadeFunction(1, 0, 0.35f));
        }
    }
    /// <summary>
    /// Moves alpha between 0.7 and 1, a partial dim rather than the full fade of FadeBlack.
    /// </summary>
    private void FadeCombo(bool fadeIn)
    {
        if (fadeIn)
        {
            StartCoroutine(FadeFunction(0.7f, 1, 0.15f));
        }
        else
        {
            StartCoroutine(FadeFunction(1, 0.7f, 0.1f));
        }
    }
    IEnumerator FadeFunction(float start, float end, float length)
    {
        // i grows by deltaTime / length each frame, so the fade takes about length seconds, e.g.
        // 0.35 s is about 21 frames at 60 fps. Only alpha changes, and WaitForSeconds(0) waits one
        // frame.
        for (float i = 0; i < 1.0f; i += Time.deltaTime * (1.0f / length))
        {

            Fade.GetComponent<SpriteRenderer>().color = new Color(Fade.GetComponent<SpriteRenderer>().color.r, Fade.GetComponent<SpriteRenderer>().color.g, Fade.GetComponent<SpriteRenderer>().color.b,
                Mathf.Lerp(start, end, i));
            yield return new WaitForSeconds(0);
        }
        // Only a fade to 0 is set to its exact final alpha after the loop; other fades keep their
        // last interpolated value.
        if (end == 0)
        {
            Fade.GetComponent<SpriteRenderer>().color = new Color(Fade.GetComponent<SpriteRenderer>().color.r, Fade.GetComponent<SpriteRenderer>().color.g, Fade.GetComponent<SpriteRenderer>().color.b, 0);
        }

    }
    public void InitCombo(float time)
    {
        Active = true;
        // Both CurrentTime and timeTotal are set so the UI can show the remaining fraction.
        // FullCounter counts the windows opened and is zeroed by
        // CombatGameController.CheckDungeonState.
        CombatGameController.instance.setActiveCombo(false);
        CombatGameController.instance._UICController.InitFullCounter();
        CurrentTime = time;
        timeTotal = time;
        AnalyticsData.instance.FullCounter += 1;
    }
    private void EndCombo()
    {
        // Fades to black, hides the life UI and removes the arrows instantly; no damage is applied
        // here.
        FadeBlack(true);
        CombatGameController.instance._UICController.SetActiveLife(false);
        CombatGameController.instance._UICController.EndTimeFC();
        CombatGameController.instance._player.GetComponent<Player>().EndCombo();
        RemoveAllParticleInstant();        
    }
    public void StartCooldownCombo()
    {
        StartCoroutine("CooldownCombo");
        
    }
    IEnumerator CooldownCombo()
    {
        // Timing: the damage abilities run first while the post-processing teardown starts
        // alongside them. CooldownEndCombo follows 1.05 s after the loop, and CooldownHit 0.5 s
        // after that.
        CombatGameController.instance.setDmgCombo(true);
        CombatGameController.instance.ActiveParticleCamera(true);
        DeactivatePost();
        float TotalDamage = 0;      
        // Every recorded swipe adds a base ability by direction. UP and DOWN each have their own,
        // LEFT and RIGHT share NormalComboCenter, and NONE adds nothing.
        for (int i = 0; i < _ExecuteCombos; i++)
        {
            if (_DirectionCombos[i] == SwipeDirection.UP)
            {
                TotalDamage += AC_Controller.ExecuteAbilityCombo("NormalComboUP", 0,0);            
            }
            else if (_DirectionCombos[i] == SwipeDirection.DOWN)
            {
                TotalDamage += AC_Controller.ExecuteAbilityCombo("NormalComboDOWN", 0, 0);                       
            }
            else if (_DirectionCombos[i] == SwipeDirection.LEFT || _DirectionCombos[i] == SwipeDirection.RIGHT)
            {
                TotalDamage += AC_Controller.ExecuteAbilityCombo("NormalComboCenter", 0, 0);               
            }
        }
        for (int j = 0; j < ListComboExecuted.Count; j++)
        {
            
            // Each completed pattern adds its named ability and passes its ID, with 0.5 s between
            // patterns; an ID must equal the pattern's index in _ComboList.
            TotalDamage += AC_Controller.ExecuteAbilityCombo(_ComboList[ListComboExecuted[j]].name, ListComboExecuted[j],0);
            yield return new WaitForSeconds(0.5f);
        }
        // Example: three swipes worth 10 and one pattern worth 30 give 60, stored here as 30 and
        // doubled back to 60 in CooldownHit.
        TempDmg = TotalDamage / 2;
        CombatGameController.instance.ActiveParticleCamera(false);        
        FadeBlack(false);
        Invoke("CooldownEndCombo", 1.05f);
        
    }

    private void DeactivatePost()
    {
        OverlayParticles.FinishFC();
        // Post-processing is switched off, the final hit particle plays and the full-counter UI
        // ends 0.5 s after the damage loop starts.
        StartCoroutine(CooldownDesactivatePosPot());
    }
    IEnumerator CooldownDesactivatePosPot()
    { 
        yield return new WaitForSeconds(0.5f);
        CombatGameController.instance.ActivatePostProcessing(false);
        CombatGameController.instance.PC.ExecuteFinalHit();
        CombatGameController.instance._UICController.EndFC();
    }
    private void CooldownEndCombo()
    {
        // CooldownHit runs 0.5 s after this call, so the reset below and isInPost = false happen
        // before the combo damage lands.
        Invoke("CooldownHit", 0.5f);
        CombatGameController.instance.isInPost = false;
        CombatGameController.instance._currentEnemy.GetComponent<Enemy>().CheckDeath();
        ResetBreakCombo();
        CombatGameController.instance.setCantAttack(true);
        CombatGameController.instance.BreakCombo();
        CombatGameController.instance.setDmgCombo(false);
        CombatGameController.instance._UICController.SetActiveLife(true);
        CombatGameController.instance._player.GetComponent<Player>().ResetBool();
        TutorialController.instance.CheckFinishFullCounter();
    }
    private void CooldownHit()
    {
        CombatGameController.instance._currentEnemy.GetComponent<Enemy>().EndComboEffect();
        TempDmg *= 2;
        // The stored half is doubled and applied together with the player's _PW stat.
        CombatGameController.instance._player.GetComponent<Player>().ApplyDMGCombo(true,TempDmg, CombatGameController.instance._player.GetComponent<Character>().Stats._PW);
    }
    private void PaintFeedbackCombo(string direction)
    {
        // Loads the prefab by name from Resources under Particle/Feedback/Combo, so prefabs named
        // Left, Right, Up and Down must exist there. Each is placed under CanvasArrow at
        // PositionArrow's local position.
        GameObject _particleToSpawn = Instantiate(Resources.Load<GameObject>("Particle/Feedback/Combo/" + direction));
        _particleToSpawn.transform.SetParent(CanvasArrow.transform);
        _particleToSpawn.transform.localPosition = PositionArrow.transform.localPosition;      
        
    }
    private void PaintDirectionFeedback(SwipeDirection _SwipeDirection)
    {
        // Existing arrows shift first, by 220 for horizontal and 170 for vertical swipes, and then
        // the new arrow spawns at the fixed spot.
        switch (_SwipeDirection)
        {
            case SwipeDirection.LEFT:
                MoveAllParticle(220);
                PaintFeedbackCombo("Left");
                break;
            case SwipeDirection.RIGHT:
                MoveAllParticle(220);
                PaintFeedbackCombo("Right");
                break;
            case SwipeDirection.UP:
                MoveAllParticle(170);
                PaintFeedbackCombo("Up");
                break;
            case SwipeDirection.DOWN:
                MoveAllParticle(170);
                PaintFeedbackCombo("Down");
                break;
            default:
                break;
        }
    }
    private void MoveAllParticle(float moving)
    {
        // Works on every object tagged ComboParticle; each one needs a ParticleDestroyer
        // component.
        GameObject[] ComboObjects = GameObject.FindGameObjectsWithTag("ComboParticle");

        foreach (GameObject item in ComboObjects)
        {
            item.GetComponent<ParticleDestroyer>().Move(moving);
        }
    }
    private void RemoveAllParticle()
    {
        GameObject[] ComboObjects = GameObject.FindGameObjectsWithTag("ComboParticle");

        foreach (GameObject item in ComboObjects)
        {
            item.GetComponent<ParticleDestroyer>().DestroyParticle();
        }
    }
    private void RemoveAllParticleInstant()
    {
        GameObject[] ComboObjects = GameObject.FindGameObjectsWithTag("ComboParticle");

        foreach (GameObject item in ComboObjects)
        {
            // The instant path calls Destroy, while RemoveAllParticle calls DestroyParticle.
            item.GetComponent<ParticleDestroyer>().Destroy();
        }
    }
    private void PaintComboSucces()
    {
    }
    /// <summary>
    /// One pattern: _Combo is the swipe sequence, ID is its index as used by CooldownCombo, and
    /// name is the ability run when it completes.
    /// </summary>
    [System.Serializable]
    public struct _Combos
    {
        [SerializeField]
        public SwipeDirection[] _Combo;
        public int ID;
        public string name;
    }
    public enum SwipeDirection
    {
        /// <summary>
        /// Cast to int for StartAnimCombo, so the member order (NONE 0 through DOWN 4) matters.
        /// </summary>
        NONE,LEFT, RIGHT, UP, DOWN
    }
}
