using MisaFen;

public class PVPMilestoneRewardData : LoadableData
{
}
