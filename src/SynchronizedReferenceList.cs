/*
 * Keeps a string reference collection in step with the targets passed in. Each call adds the
 * target's string form if it is absent and marks it required. Dispose then removes every entry
 * that was not marked.
 */
using System;
using System.Collections.Generic;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Libraries.BSWPluginBase
{
    public class SynchronizedReferenceList : IDisposable
    {
        private readonly IParameters<string> references;
        private readonly List<string> requiredReferences;

        public SynchronizedReferenceList(IParameters<string> referenceList)
        {
            references = referenceList;
            requiredReferences = new List<string>();
        }

        public string CreateOrGetReference(IModuleContainer target)
        {
            // The target's ToString result is the reference text, so entries are matched by that
            // string alone.
            string targetRef = target.ToString();
            if (!references.Contains(targetRef))
            {
                references.Add(targetRef);
            }

            requiredReferences.Add(targetRef);
            return targetRef;
        }

        public void Dispose()
        {
            int i = 0;
            // The index stays put after RemoveAt so that the shifted-in entry is checked next.
            while (i < references.Count)
            {
                if (requiredReferences.Contains(references[i]))
                {
                    ++i;
                    continue;
                }

                references.RemoveAt(i);
            }

        }
    }
}
