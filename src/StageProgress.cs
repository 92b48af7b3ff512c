/*
 * Plain data for stage progress: a dictionary of per-stage records, each with a name, a completion
 * flag and a star count.
 */
using System.Collections.Generic;

public class StageProgress
{
    public Dictionary<string, StageProgressData> Progress { get; set; }
}

public class StageProgressData
{
    public string Name { get; set; }
    public bool IsCompleted { get; set; }
    public int StarCount { get; set; }
}
