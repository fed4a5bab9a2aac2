/*
 * Bundles what is needed to fire an animator trigger: the animator, the acting player, a trigger
 * name, and named int and float parameters. The ability constructor derives the trigger and
 * parameters from the ability state. The tier/variation constructor carries combo data for
 * attacks. The third constructor takes prebuilt parameter dictionaries.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimTriggerInfo
{
    // 모든 행동과 애니메이션을 재생하는 주체
    public PlayerState player = null;
    // 행동에 사용되는 애니메이터
    public Animator animator = null;

	// 콤보의 티어, 배리에이션
    public int tier;
    public int var;
    
    public AbilityState ability = null;
    public bool isAttackAfterAbility = false;

    public string trigger_name;

    public Dictionary<string, int> IntParams = new Dictionary<string, int>();
    public Dictionary<string, float> FloatParams = new Dictionary<string, float>();

    public AnimTriggerInfo(Animator _animator, AbilityState _state)
    {
        animator = _animator;
        player = _state.OwnerPlayer;
        ability = _state;

        // The trigger starts as the form's own trigger, then the passive check and the submission
        // check may overwrite it in that order, so a submission wins when both hold.
        trigger_name = ability.Item.Form.AnimTrigger;

        if (ability.Item.Form is PassiveAbilityData)
            trigger_name = "Ability_Passive_Trigger";

        if (ability.IsSubmission())
        {
            trigger_name = "Submission_Trigger";
            // Sub_Start_Type is only added for submissions, and always starts at 0.
            IntParams.Add("Sub_Start_Type", 0);
        }

        // The same ability index is stored twice, once as float Ability_Index and once as int
        // Ability_ID.
        FloatParams.Add("Ability_Index", ability.Index);
        IntParams.Add("Ability_ID", ability.Index);
    }

    public AnimTriggerInfo(Animator _animator, PlayerState _player, string _trigger_name = "", int _tier = -1, int _var = -1, bool _isAttackAfterAbility = false)
    {
        animator = _animator;
        player = _player;
        // When not supplied, tier and var stay at -1.
        tier = _tier;
        var = _var;

        trigger_name = _trigger_name;
        isAttackAfterAbility = _isAttackAfterAbility;
    }

    public AnimTriggerInfo(Animator _animator, PlayerState _player, string _trigger_name = "", object _int_param = null, object _float_param = null)
    {
        animator = _animator;
        player = _player;
        trigger_name = _trigger_name;

        if (_int_param != null)
        {
            // The given dictionaries replace the empty defaults instead of being merged into them;
            // the cast uses as, so an argument of another type leaves the field null.
            IntParams = _int_param as Dictionary<string, int>;
        }

        if (_float_param != null)
        {
            FloatParams = _float_param as Dictionary<string, float>;
        }
    }
}
