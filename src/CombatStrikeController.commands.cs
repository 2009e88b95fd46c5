/*
 * Timeline commands that drive a strike process. StrikeEvent runs an instant strike as startup,
 * one update and shutdown in a single step. StartStrikeProcess and StopStrikeProcess bracket a
 * lasting strike: the first starts the process and registers it with the controller, and the
 * second shuts it down and unregisters it.
 */
using UnityEngine;

public class StrikeEvent: NTCommand
{
    private CombatProcess Strike;
    private CombatStrikeController Controller;
    public StrikeEvent(CombatProcess inStrike, CombatStrikeController inController)
    {
        Strike = inStrike;
        Controller = inController;
    }
    public override void Execute()
    {
        Strike.Startup();
        Strike.Update(0);
        Strike.Shutdown();
    }
}
public class StartStrikeProcess: NTCommand
{
    private CombatProcess Strike;
    private CombatStrikeController Controller;
    public StartStrikeProcess(CombatProcess inStrike, CombatStrikeController inController)
    {
        Strike = inStrike;
        Controller = inController;
    }
    public override void Execute()
    {
        // Startup collects the targets before the controller starts calling Update each frame.
        Strike.Startup();
        Controller.AddProcess(Strike);
    }
}
public class StopStrikeProcess: NTCommand
{
    private CombatProcess Strike;
    private CombatStrikeController Controller;
    public StopStrikeProcess(CombatProcess inStrike, CombatStrikeController inController)
    {
        Strike = inStrike;
        Controller = inController;
    }
    public override void Execute()
    {
        Strike.Shutdown();
        Controller.RemoveProcess(Strike);
    }
}
