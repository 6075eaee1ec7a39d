/*
 * Counts turns of the turner around the axis by tracking which x/y quadrant the turner occupies
 * relative to the axis. The state advances only into the next quadrant of the fixed cycle
 * lower-left, lower-right, upper-right, upper-left, so reversing or skipping a quadrant makes no
 * progress. StartCounter sets the axis and the starting quadrant, and StopCounter ends counting.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurnsCounter : MonoBehaviour
{
    private enum State
    {
        LowerLeft,
        LowerRight,
        UpperRight,
        UpperLeft
    };

    public Transform axis;
    public Transform turner;

    private State currentState;
    private int currentTurnCount;
    private Dictionary<State, State> followingState;

    public TurnsCounter()
    {
        followingState = new Dictionary<State, State>();
        followingState.Add(State.LowerLeft, State.LowerRight);
        followingState.Add(State.LowerRight, State.UpperRight);
        followingState.Add(State.UpperRight, State.UpperLeft);
        followingState.Add(State.UpperLeft, State.LowerLeft);
    }

    public void StartCounter(Transform axis)
    {
        this.axis = axis;
        currentState = CalculateState();
        currentTurnCount = 0;
    }

    public void StopCounter()
    {
        axis = null;
        currentTurnCount = 0;
    }

    public int GetTurnCount()
    {
        return currentTurnCount;
    }

    void Update()
    {
        if (axis == null)
        {
            return;
        }

        State newState = CalculateState();

        if (newState == followingState[currentState])
        {
            currentState = newState;
            // Counted on entering UpperLeft; starting in UpperRight, the first count comes after
            // only a quarter turn.
            if (newState == State.UpperLeft)
            {
                currentTurnCount++;
            }
        }
    }

    private State CalculateState()
    {
        if (turner.position.x < axis.position.x && turner.position.y < axis.position.y)
        {
            return State.LowerLeft;
        }
        if (turner.position.x < axis.position.x && turner.position.y > axis.position.y)
        {
            return State.UpperLeft;
        }
        if (turner.position.x > axis.position.x && turner.position.y < axis.position.y)
        {
            return State.LowerRight;
        }
        // Points exactly level with the axis on x or y fall through to UpperRight.
        return State.UpperRight;
    }
}
