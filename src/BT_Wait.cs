/*
 * Behavior-tree wait action that succeeds after a fixed or random duration, or as soon as the
 * shared battle info reports a damage sender.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Gameplay.BT.Variables;
using Gameplay.Unit;
using Gameplay;

[TaskIcon("{SkinColor}WaitIcon.png")]
public class BT_Wait : Action
{
    public SharedBattleInfo BattleInfo;
    private GameUnit owner;
    [Tooltip("The amount of time to wait")]
    public SharedFloat waitTime = 1;
    [Tooltip("Should the wait be randomized?")]
    public SharedBool randomWait = false;
    [Tooltip("The minimum wait time if random wait is enabled")]
    public SharedFloat randomWaitMin = 1;
    [Tooltip("The maximum wait time if random wait is enabled")]
    public SharedFloat randomWaitMax = 1;
    
    private float waitDuration;
    private float startTime;
    private float pauseTime;

    public override void OnStart()
    {
        owner = GameUnitManager.instance.infightUnits.Search(BattleInfo.Value.ownerID);
        startTime = Time.time;
        
        if (randomWait.Value) {
            // The float overload of Random.Range includes both ends; with the default min and max
            // of 1, the wait is exactly one second.
            waitDuration = Random.Range(randomWaitMin.Value, randomWaitMax.Value);
        } else {
            waitDuration = waitTime.Value;
        }
    }

    public override TaskStatus OnUpdate()
    {
        uint senderID = BattleInfo.Value.damageSender;
        // Any nonzero damageSender ends the wait early with success.
        if (senderID != 0)
        {
            return TaskStatus.Success;
        }
        
        // The comparison is strict: with a start of 10 and a duration of 2, the task still runs at
        // time 12 and succeeds only after that.
        if (startTime + waitDuration < Time.time) {
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
    }
    
    // Pausing must take into account the amount of time that the task has been running and when it has paused
    public override void OnPause(bool paused)
    {
        if (paused) {
            pauseTime = Time.time;
        } else {
            // For example, if the task pauses at 11 and resumes at 14, the start moves from 10 to
            // 13, so the three paused seconds are not counted.
            startTime += (Time.time - pauseTime);
        }
    }

    public override void OnReset()
    {
        // Reset the public properties back to their original values
        waitTime = 1;
        randomWait = false;
        randomWaitMin = 1;
        randomWaitMax = 1;
    }
}
