/*
 * Derives a character's combat numbers from base and per-level growth values inherited from Stats,
 * and holds per-fight state: current HP, cooldowns and combat flags. Players are set up by
 * StartLevel from AppController's saved stats, and enemies by StartLevelEnemy. HP changes pass
 * through CalculateCurrentHP or Cure, which cap at VT. Experience goes through CheckUPLevel, which
 * carries leftovers across levels up to 10.
 */
using UnityEngine;

[System.Serializable]
public class CharacterStats : Stats {

    private float _ATT;
    private int _DEFTotal;

    public int _WEAPDAM; //DAÑO DEL ARMA
    public int _ARMDEF; //DEFENSA DE LA ARMADURA
    public float _CRRHP;

    int ExtraDamage;

    public int ExtraVIT = 0;
    float _attackCd = 0;
    public float _currAttackCd = 0;
    float _attackMaxCd = 0;
    float ExtraGrow = 1f, ExtraGrowDEF = 1f;
    float typeAttackUse = 1f;

    public int EXPTOUP = 0;

    public bool _isBlocking;
    public bool _isAttacking; 
    public bool _isHitting;

    public bool _CanAttack, _CanBlock = true, _CanCombo = false;

    public bool OnceBlock;

    public float _currBlockCd;

    float DamageReceived = 0f;
    public float TotalBlockTime;

    //Full Counter
    float ExtraFullCounter = 0f;

    int Divisor = 160, MaxNumber = 2560;


    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// True while missing HP is under 75% of VT. With VT 200, HP 60 gives 140 &lt; 150 (true), but
    /// HP 40 gives 160 (false).
    /// </summary>
    public bool GetGoodLife()
    {
        return (_VT - _CRRHP) < (_VT * 0.75f);
    }

    public bool getEvasion(int evasion)
    {
        if(AppController.instance.GS == GameState.TutorialBasic)
        {
            return true;
        }

        float diceEvasion = (float)Random.Range(0, 100);
        float equal = ((float)evasion / (float)MaxNumber) * 8 + 2;
        // The threshold runs from 2 at evasion 0 to 10 at 2560. Evasion 1280 gives 1280/2560*8+2 =
        // 6, so rolls 7..99 (93 of the 100 values) return true. The basic tutorial always returns
        // true.
        return diceEvasion > equal; //if diceEvasion is bigger returns true, else false!
    }

    public bool setCalculateATT(int TargetHit)
    {
        // A roll in 0..2559 below _PR multiplies physical damage by _MC. The damage is stored for
        // getCalculateATT, and the return value tells whether the multiplier applied.
        int PR = Random.Range(0, MaxNumber); //_PR EN LUGAR DE 100 PARA CALCULO DE CRITICO

        if (PR < _PR)
        {
            _ATT = formulaDamagePhysical(TargetHit) * _MC;
            return true;
        }
        else
        {
            _ATT = formulaDamagePhysical(TargetHit);
            return false;
        }
    }

    public float formulaMagic(int PW)
    {
        int _AT = PW;
        _AT += _STR/ 2;
        // Damage is AT²/160 + AT, with AT = PW + STR/2 using integer halving. It is then scaled by
        // (0..319 + 2400)/2560, about 0.94 to 1.06. For PW 40 and STR 20, AT is 50, giving 15.625
        // + 50 = 65.625 before scaling.
        float DamageM = Mathf.Pow(_AT,2)/ Divisor;
        DamageM += _AT;
        DamageM = DamageM * ((float)(Random.Range(0, (Divisor * 2)) + (MaxNumber - Divisor)) / MaxNumber);
        return DamageM;
    }

    public float formulaObject(int PW)
    {
        float DamageM = Mathf.Pow(PW, 2) / Divisor;
        DamageM += PW;

        DamageM = DamageM * ((float)(Random.Range(0, (Divisor * 2)) + (MaxNumber - Divisor)) / MaxNumber);
        return DamageM;
    }

    public float formulaDamagePhysical(int TargetHit)
    {
        float _AT = _STR + _WEAPDAM;
        // Target hit scales damage by 1000/(1000+hit). STR 30 plus weapon 20 against hit 250 gives
        // 50*0.8 = 40, then a ±1% random factor.
        float DamagePhysical = _AT * (1000f / (1000f + TargetHit));
        DamagePhysical *= Random.Range(0.99f, 1.01f);
        return DamagePhysical;
    }

    public void StartLevel()
    {
        _isHitting = false;
        _CanAttack = true;
        _CanBlock = true;
        _CanCombo = false;

        _isBlocking = false;
        // Level and experience are copied from AppController's player stats, so those must be set
        // before this runs.
        _LVL = AppController.instance.PlayerStats._LVL;
        _CURREXPLEVEL = AppController.instance.PlayerStats._CURREXPLEVEL;
        _EXPTOTAL = AppController.instance.PlayerStats._EXPTOTAL;

        // Each stat is its base plus growth times the levels above 1; at level 1 only the base
        // counts.
        _STR = _STRB + _GROWSTR * (_LVL - 1);
        _VT = _VTB + _GROWVT * (_LVL - 1);
        _VT += ExtraVIT;

        _DEF = _DEFB + _GROWDEF * (_LVL - 1);

        _PR = _PRB + _GROWPR * (_LVL - 1);

        _AG = _AGB + _GROWAG * (_LVL - 1);
        float minTime = 0.25f;
        float maxTime = 0.75f;
        TotalBlockTime = minTime + maxTime * (_AG / MaxNumber);

        _LCK = _LCKB + _GROWLCK * (_LVL - 1);

        _EV = _EVB + _GROWEV * (_LVL - 1);

        _MC = _MCB + _GROWMC * (_LVL - 1);

        _CRRHP = _VT;

        _CanAttack = true;
        _attackMaxCd = getTimeCDAttack();
        _currAttackCd = 0f;

        _EXPNEXTLEVEL = CalculateNextLevelExp(_LVL);
    }

    public void StartVIT()
    {
        _VT = _VTB + _GROWVT * (_LVL - 1);
        _VT += ExtraVIT;

        _CRRHP = _VT;
    }

    /// <summary>
    /// Adds gear deltas to the current bonuses, while AssignStats replaces them. Both rebuild VT
    /// and refill current HP to it.
    /// </summary>
    public void UpdateStats(int DMGWeapon,int ARMDef, int VITExt)
    {
        _WEAPDAM += DMGWeapon;
        _ARMDEF += ARMDef;
        ExtraVIT += VITExt;
        _VT = _VTB + _GROWVT * (_LVL - 1);
        _VT += ExtraVIT;

        _CRRHP = _VT;
    }

    public void AssignStats(int DMGWeapon, int ARMDef, int VITExt)
    {
        _WEAPDAM = DMGWeapon;
        _ARMDEF = ARMDef;
        ExtraVIT = VITExt;
        _VT = _VTB + _GROWVT * (_LVL - 1);
        _VT += ExtraVIT;

        _CRRHP = _VT;
    }

    public void SetVelocityCD(float value)
    {
        // Multiplies the max cooldown, so repeated calls compound until StartLevel or
        // StartLevelEnemy recomputes it.
        _attackMaxCd *= value;
    }

    public void StartLevelEnemy(int level)
    {
        _LVL = level;

        // STR and DEF growth are scaled by ExtraGrow and ExtraGrowDEF (both 1 here) and truncated
        // before the level multiply. Armour defense copies DEF, and weapon damage is 0.
        _STR = _STRB + ((int)(_GROWSTR * ExtraGrow)) * (_LVL - 1);
        _WEAPDAM = 0;
        _VT = _VTB + _GROWVT * (_LVL - 1);
        _DEF = _DEFB + ((int)(_GROWDEF * ExtraGrowDEF)) * (_LVL - 1);
        _ARMDEF = _DEF;
        _PR = _PRB + _GROWPR * (_LVL - 1);
        _AG = _AGB + _GROWAG * (_LVL - 1);
        _LCK = _LCKB + _GROWLCK * (_LVL - 1);
        _EV = _EVB + _GROWEV * (_LVL - 1);
        _MC = _MCB + _GROWMC * (_LVL - 1);
        _CRRHP = _VT;

        _attackMaxCd = getTimeCDAttack();
        // Unlike StartLevel, an enemy starts with its current cooldown set to the max times the
        // attack-type multiplier.
        resetCDAttack();
    }

	public float getCalculateATT(){
		return _ATT;
	}

	public int getCalculateDEF(){
		return _DEFTotal = _DEF + _ARMDEF;
	}
	
	public float getCurrentHP(){
		return _CRRHP;
	}
    
    public float Cure(float percent){
        float before = _CRRHP;
        // percent is a fraction of VT: 0.3 with VT 200 adds 60, capped at VT. The return value is
        // the HP actually gained.
        _CRRHP += _VT * percent;

        if (_CRRHP > _VT) {
			_CRRHP = _VT;
		}

        return _CRRHP - before;
    }

    public void Revive(float percent)
    {
        _CRRHP = _VT * percent;
    }

	public void SetCurrentHP(float hp){
		_CRRHP = hp;
	}

	public bool CalculateCurrentHP(float dmg, int type){
		float realDmg = 0;

		// Types 0 to 2 scale by the _UP, _CENTER and _DOWN multipliers from Stats. Type 3 passes
		// the amount unchanged, and any other type yields 0.
		switch (type) {
            case 0:
			    realDmg = dmg * _UP;
			    break;
            case 1:
			    realDmg = dmg * _CENTER;
			    break;
            case 2:
			    realDmg = dmg * _DOWN;
			    break;
            case 3:
			    realDmg = dmg;
			    break;
		}

		
		// The amount is added and only the VT upper bound is enforced; there is no lower bound
		// here. The return value is false only when the amount is exactly 0.
		_CRRHP += realDmg;
		if (_CRRHP > _VT) {
			_CRRHP = _VT;
		}
        DamageReceived = realDmg;
        return realDmg == 0 ? false : true;
	}

    public bool CalculateCurrentHP(float dmg)
    {
        _CRRHP += dmg;
        if (_CRRHP > _VT)
        {
            _CRRHP = _VT;
        }
        DamageReceived = dmg;
        return dmg == 0 ? false : true;
    }

    public float getDamageReceived()
    {
        return DamageReceived;
    }

    public float getTimeCDAttack(){
        float minTime = 0.5f;
        float maxTime = 0.5f;

        return minTime + (maxTime - (maxTime * (_AG / MaxNumber)));
    }

    public void SetBonusCDAttack()
    {
        // Removes a third of the max cooldown, floored at 0. setCDPunishment adds a third and
        // resets to max times the multiplier if it overshoots.
        _currAttackCd -= _attackMaxCd / 3f;
        if(_currAttackCd < 0f)
        {
            _currAttackCd = 0f;
        }
    }

	public float getAttackCD (){
		return _attackMaxCd;
	}

	public void resetCDAttack(){
        _currAttackCd = _attackMaxCd * typeAttackUse;
	}

    public float getMultiplyCD()
    {
        return typeAttackUse;
    }

    public float getCDCombo()
    {
        float minTime = 1.5f;
        float maxTime = 3f;

        return minTime + (maxTime * (_AG / MaxNumber)) + ExtraFullCounter;
    }

    float getTimeFullCounter()
    {
        float Aux = _PR/MaxNumber;
        Aux *= 0.4f;
        // Clamps the ratio to 0.175..0.4, so the full-counter window is 17.5% to 40% of
        // TotalBlockTime.
        if (Aux < 0.175f)
        {
            Aux = 0.175f;
        }
        if (Aux > 0.4f)
        {
            Aux = 0.4f;
        }
        return TotalBlockTime * Aux;
    }

    public bool getCountered()
    {
		// Inside a tutorial, counters are disabled except in the TutorialFullCounter and
		// SecondDungeon states.
		if (TutorialController.instance.GetIsinTutorial() && AppController.instance.GS != GameState.TutorialFullCounter 
            && AppController.instance.GS!=GameState.SecondDungeon)
        {
            return false;
        }
        // True when the block timer is past TotalBlockTime minus the window. A total of 0.5 with
        // ratio 0.2 gives a 0.1 window, so values above 0.4 count.
        return _currBlockCd > (TotalBlockTime-getTimeFullCounter());
	}
		
	public float getDamageBlock(int ATEnemy, float dmg, int type)
    {
		float realDmg = 0;
		
		switch (type) {
            case 0:
			    realDmg = dmg * _UP;
			    break;
            case 1:
			    realDmg = dmg * _CENTER;
			    break;
            case 2:
			    realDmg = dmg * _DOWN;
			    break;
            case 3:
			    realDmg = dmg;
			    break;
		}
		
		// The multiplier is 2 - 1.5*DEF/AT, clamped to 0..0.75. DEF 100 against AT 200 gives 1.25,
		// capped to 0.75, while DEF 200 against 200 gives 0.5.
		float blockMultiplier = 2 - ((getCalculateDEF() * 0.75f) / (ATEnemy/2f));

        if (blockMultiplier < 0) {
			blockMultiplier = 0;
		}

		if(blockMultiplier > 0.75f)
        {
			blockMultiplier = 0.75f;
		}

		return blockMultiplier * realDmg;
	}
		
	public int getLVL(){
		return _LVL;
	}

    public float getCRRHP()
    {
        return _CRRHP;
    }

    public void DefineAttak(int type)
    {
        // Types 1 and 2 stretch the cooldown by 10% or 20% through resetCDAttack. Other values
        // keep the previous multiplier.
        switch (type)
        {
            case 0:
                typeAttackUse = 1f;
                break;
            case 1:
                typeAttackUse = 1.1f;
                break;
            case 2:
                typeAttackUse = 1.2f;
                break;
        }
    }

    public void setCDPunishment(){
		_currAttackCd += _attackMaxCd / 3f;
		if (_currAttackCd > _attackMaxCd) {
			resetCDAttack ();
		}
	}

    public void AddEXP(int exp)
    {
        _EXPTOTAL += exp;
        EXPTOUP = exp;
    }

    public void UpdateCurrEXP(int exp)
    {
        _CURREXPLEVEL = exp;
    }

    public void UpLevel(int exp) {
		_LVL += 1;
        _EXPNEXTLEVEL = CalculateNextLevelExp(_LVL);
    }

    public void CheckUPLevel(int EXP)
    {
        // Experience is ignored from level 10 on.
        if (_LVL < 10)
        {
            _EXPNEXTLEVEL = CalculateNextLevelExp(_LVL);
            if (_CURREXPLEVEL + EXP >= _EXPNEXTLEVEL)
            {
                // Overflow carries into the next level. At level 1 with 80 of 100 and 50 gained,
                // 30 carries over and the method recurses at level 2. The analytics event fires
                // once per level gained.
                EXP -= _EXPNEXTLEVEL - _CURREXPLEVEL;
                _CURREXPLEVEL = 0;
                _LVL += 1;
                CheckUPLevel(EXP);
                FireBaseAnalyticsController.instance.LevelUpEvent();
                Database.instance.timeBetweenPreviousLevel = 0;
            }
            else
            {
                _CURREXPLEVEL += EXP;
            }
        }
    }

    public float getTotalTimeCDBlock()
    {
        return TotalBlockTime;
    }

    /// <summary>
    /// Level 1 needs 100. Otherwise the method builds 49 steps, starting from 92 and multiplying by
    /// 1.55 with rounding up; level 2 picks step 1 (143). It returns the picked step plus that step
    /// scaled by the last step over the running total. Levels outside 2..50 leave the pick at 0 and
    /// return 0.
    /// </summary>
    public int CalculateNextLevelExp(int level)
    {
        if (level == 1)
        {
            return 100;
        }
        int Exp = 92;

        float Incremental = 55;
        float Min_Incremental = 1;

        float _ExpDif = 0;

        float TotalEXP = Exp;
        int ActEXP = Exp;
        int lastEXP = 0;
        for (int i = 1; i < 50; i++)
        {
            ActEXP = Mathf.CeilToInt(ActEXP * (Incremental / 100 + Min_Incremental));

            if ((i + 1) == level)
            {
                lastEXP = ActEXP;
            }

            TotalEXP += ActEXP;
        }
        _ExpDif = ActEXP;
        ActEXP = Mathf.CeilToInt(lastEXP * (_ExpDif / TotalEXP)) + lastEXP;

        return ActEXP;
    }

    public void AddExtraFC(float ext)
    {
        ExtraFullCounter = ext;
    }

    public void ModifyStats(float growth)
    {
        // Each stat grows by its truncated fraction: growth 0.5 on STR 30 gives 15 + 30 = 45. HP
        // is refilled to the new VT.
        _STR = (int)(_STR * growth) + _STR;
        _VT = (int)(_VT * growth) + _VT;
        _DEF = (int)(_DEF * growth) + _DEF;
        _ARMDEF = _DEF;
        _PR = (int)(_PR * growth) + _PR;
        _AG = (int)(_AG * growth) + _AG;
        _LCK = (int)(_LCK * growth) + _LCK;
        _EV = (int)(_EV * growth) + _EV;
        _MC = (int)(_MC * growth) + _MC;
        _CRRHP = _VT;
    }

    public void ModifyStatsByLevel(int level)
    {
        if (level <= 3)
        {
            // Level 1 scales base STR and DEF by 0.55 and level 2 by 0.8. Level 3 gives 1.05,
            // clamped to 1. Each call changes the bases again.
            float fix = (float)level / 4.0f + 0.3f;
            if (fix > 1.0f)
            {
                fix = 1.0f;
            }
            _STRB = (int)((float)(_STRB) * fix);
            _DEFB = (int)((float)(_DEFB) * fix);
        }
    }
}
