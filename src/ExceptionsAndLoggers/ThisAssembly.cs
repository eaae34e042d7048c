/*
 * Exposes source-control facts about the build as compile-time constants, nested into the raw
 * repository state, the base version taken from the last tag, and the semantic version built from
 * it.
 */
using System;

internal class ThisAssembly
{
    public class Git
    {
        public const Boolean IsDirty = false;
        /// <summary>
        /// Same flag as IsDirty, in text form.
        /// </summary>
        public const string IsDirtyString = "false";
        public const string Branch = "remotes/boltsource/release/rel2a";
        public const string Commit = "ffe01984";
        public const string Sha = "ffe019841cca0dd1d38bde3db653b461e7c2264b";
        public const string Commits = "68";
        public const string Tag = "v3.3.0-68-gffe01984";
        public const string BaseTag = "v3.3.0";

        public class BaseVersion
        {
            public const string Major = "3";
            public const string Minor = "3";
            public const string Patch = "0";
        }

        public class SemVer
        {
            public const string Major = "3";
            public const string Minor = "3";
            /// <summary>
            /// Equals the Commits count rather than BaseVersion.Patch, so 68 commits past a base
            /// patch of 0 gives 68.
            /// </summary>
            public const string Patch = "68";
            public const string Label = "";
            public const string DashLabel = "";
            public const string Source = "Tag";
        }
    }
}
