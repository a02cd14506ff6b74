/*
 * Four void calls that every GUI state type must implement.
 */
using UnityEngine;

public interface IGuiStates
{
    void Init();
    void Enter();
    void Exit();
    void Update();
}
