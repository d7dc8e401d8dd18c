/*
 * Holds mod records for verification behind one lock shared by every method. Add keeps at most one
 * entry per non-empty Uid, while IsVerified and Remove need both Uid and Version to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLROTIX.Client.Core.Dtos;

namespace SOLROTIX.Client.Mods.Core
{
    public class VerifiedModsCache
    {
        private readonly object _lockObject = new object();
        private readonly List<GameModDto> _mods = new List<GameModDto>();

        public void Add(GameModDto mod)
        {
            lock(_lockObject)
            {
                // Replaces by Uid whatever the version; entries without a Uid are never replaced
                // and can accumulate.
                _mods.RemoveAll(x => !string.IsNullOrEmpty(x.Uid) && x.Uid == mod.Uid);
                _mods.Add(mod);
            }
        }

        public bool IsVerified(GameModDto mod)
        {
            lock(_lockObject)
            {
                // Mods with a null or empty Uid never count as verified.
                return _mods.Any(x => !string.IsNullOrEmpty(x.Uid) && x.Uid == mod.Uid && x.Version == mod.Version);
            }
        }

        public void Clear()
        {
            lock(_lockObject)
            {
                _mods.Clear();
            }
        }

        public void Remove(GameModDto mod)
        {
            lock(_lockObject)
            {
                _mods.RemoveAll(x => !string.IsNullOrEmpty(x.Uid) && x.Uid == mod.Uid && x.Version == mod.Version);
            }
        }
    }
}
