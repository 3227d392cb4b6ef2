/*
 * Keeps named values in a dictionary; AddVariableToRemember throws ArgumentException when the name
 * is already present, as Dictionary.Add does.
 */
using System;
using System.Collections.Generic;

namespace LibMETIER.IHM
{
    public class StateUserControl
    {
        private Dictionary<string, Object> _variablesToRemember;

        public Dictionary<string, Object> VariablesToRemember { get { return _variablesToRemember; } }

        public StateUserControl()
        {
            _variablesToRemember = new Dictionary<string, Object>();
        }

        public void AddVariableToRemember(string name, Object value)
        {
            _variablesToRemember.Add(name, value);
        }


    }
}
