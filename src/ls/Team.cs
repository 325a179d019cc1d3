/*
 * Groups GroupCtrl instances under one team id and caches their summed score. CompareTo sorts
 * teams by descending score, with ties broken by ascending id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace obneto.game.ls {
    public class Team : IComparable<Team> {
        List<GroupCtrl> _groups = new List<GroupCtrl>();
        int _scoreCur;
        int _id;
        Color _color;

        public Team(int id) {
            _id = id;
            _color = LSData.GetTeamColor(id);
        }

        public int scoreCur {
            get {
                return _scoreCur;
            }
        }

        public Color color {
            get {
                return _color;
            }
        }

        public int num {
            get; set;
        }

        public float percent {
            get; set;
        }

        public List<GroupCtrl> groups {
            get {
                return _groups;
            }
        }

        public void AddGroup(GroupCtrl group) {
            _groups.Add(group);
            UpdateScore();
        }

        public void RemoveGroup(GroupCtrl group) {
            _groups.Remove(group);
            UpdateScore();
        }

        /// <summary>
        /// Sums the current group scores into the cache. It runs on every add or remove, but it
        /// must be called again whenever a group's own score changes.
        /// </summary>
        public int UpdateScore() {
            _scoreCur = 0;
            for (int i = 0; i < _groups.Count; i++) {
                _scoreCur += _groups[i].scoreCur;
            }
            return _scoreCur;
        }
        /// <summary>
        /// A higher score sorts first. For example, 10 against 5 gives -5. Equal scores fall back
        /// to the lower id first.
        /// </summary>
        public int CompareTo(Team other) {
            var value = -(_scoreCur - other._scoreCur);
            if (value == 0) {
                return _id - other._id;
            }
            return value;
        }
    }
}
