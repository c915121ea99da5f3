/*
 * Declares the event signatures and argument classes that the build list controls use to report a
 * champion selection and to ask for a build to be created, edited or deleted. The argument classes
 * that carry data take it in their constructor and expose it through a property with a private
 * setter, so handlers can read the value but cannot replace it.
 */
using System;
using System.Collections.Generic;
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

    public class SelectionChangedArgs : EventArgs
    {
        public SelectionChangedArgs(List<Champion> champions)
        {
            Champions = champions;
        }

        public List<Champion> Champions { get; private set; }
    }

    public class RequestCreateBuildArgs : EventArgs
    {
        /// <summary>
        /// Carries no data, because the event itself is the whole request.
        /// </summary>
        public RequestCreateBuildArgs()
        {
        }
    }

    public class RequestEditBuildArgs : EventArgs
    {
        public RequestEditBuildArgs(ChampionBuild championBuild)
        {
            ChampionBuild = championBuild;
        }

        public ChampionBuild ChampionBuild { get; private set; }
    }

    public class RequestDeleteBuildsArgs : EventArgs
    {
        /// <summary>
        /// The list reference is stored as given and is not copied, so later changes made by the
        /// sender are visible to handlers.
        /// </summary>
        public RequestDeleteBuildsArgs(List<ChampionBuild> championBuilds)
        {
            ChampionBuilds = championBuilds;
        }

        public List<ChampionBuild> ChampionBuilds { get; private set; }
    }
}
