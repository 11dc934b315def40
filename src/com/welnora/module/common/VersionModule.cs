/*
 * An entry with a name, an MD5 string and an integer version.
 */
using System;

namespace com.welnora.module.common
{
    public class VersionModule
    {
        public String name;
        public String md5;
        public int version;
    }
}
