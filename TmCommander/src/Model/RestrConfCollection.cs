/*
 * A list of RestrConf that can create an entry from its number and two names, append it and return
 * it in one call.
 */
using System;
using System.Collections.Generic;

namespace TmCommander.Model
{
    public class RestrConfCollection : List<RestrConf>
    {
        public RestrConf AddRestriction(Int32 pNum, String pName1,String pName2)
        {
            RestrConf r = new RestrConf(pNum, pName1,pName2);
            this.Add(r);
            return r;
        }
    }
}
