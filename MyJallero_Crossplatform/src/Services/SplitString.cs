/*
 * Returns one piece of a split string: "10:30" split at ':' with index 1 gives "30".
 */
using System;

namespace MyJallero_Crossplatform.Services
{
    public class SplitString
    {
        public string Split(string stringToBeSplit, char splitAt, int index)
        {
            return stringToBeSplit.Split(splitAt)[index];
        }
    }
}
