/*
 * Event data naming the branch stage to enter.
 */
using System;

public class EnterBranchStageEventArgs : EventArgs
{
    public string BranchStageId;

    public EnterBranchStageEventArgs(string branchStageId)
    {
        BranchStageId = branchStageId;
    }
}
