using UnityEngine;

public class BarricadeCameraTrigger
{
    private CameraTransformPipe m_CameraPipe               = null;
    private CameraTransformBase m_BarricadeCamera          = null;
    private CameraTransformBase m_OldCamera                = null;
    
    public BarricadeCameraTrigger(CameraTransformPipe cameraPipe, CameraTransformBase barricadeCamera)
    {
        m_CameraPipe = cameraPipe;
        m_BarricadeCamera = barricadeCamera;

        // Static events, so these handlers run for every barricade flow, not only one tied to this
        // instance; the level-ended listener removes them with the level's camera.
        BarricadeFlow.BarricadeFlowStarted += OnBarricadeFlowStarted;
        BarricadeFlow.BarricadeFlowStopped += OnBarricadeFlowStopped;
        PlayerController.AddLevelEndedListener(OnLevelEnded);
    }

    private void OnLevelEnded(PlayerController player)
    {
        BarricadeFlow.BarricadeFlowStarted -= OnBarricadeFlowStarted;
        BarricadeFlow.BarricadeFlowStopped -= OnBarricadeFlowStopped;
        PlayerController.RemoveLevelEndedListener(OnLevelEnded);
    }

    private void OnBarricadeFlowStarted()
    {
        // ReplaceBase returns the displaced camera; keeping it lets the stop handler restore that
        // view.
        m_OldCamera = m_CameraPipe.ReplaceBase(m_BarricadeCamera);
    }
    
    private void OnBarricadeFlowStopped()
    {
        m_CameraPipe.ReplaceBase(m_OldCamera);
    }
}
