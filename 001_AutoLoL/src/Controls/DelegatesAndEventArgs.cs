using AutoLoL.Entities;

namespace AutoLoL.Controls
{
    /// <summary>
    /// Event signatures for the build list controls. Each one pairs the sender with its own
    /// argument type.
    /// </summary>
    public delegate void SelectionChanged(object sender, SelectionChangedArgs e);

    public delegate void RequestCreateBuild(object sender, RequestCreateBuildArgs e);

    public delegate void RequestDeleteBuild(object sender, RequestDeleteBuildArgs e);

    public delegate void RequestDeleteBuilds(object sender, RequestDeleteBuildsArgs e);

    public delegate void RequestEditBuild(object sender, RequestEditBuildArgs e);

    public delegate void RequestSaveBuild(object sender, RequestSaveBuildArgs e);

    public delegate void RequestCancelBuild(object sender, RequestCancelBuildArgs e);
}
