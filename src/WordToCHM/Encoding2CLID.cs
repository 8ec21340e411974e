/*
 * Maps integer code page numbers to other integers through two lookup tables built once by the
 * static constructor. GetANSICodePage uses the ansis table to turn a code page into another one,
 * returning the input when it has no entry. GetEncoding2CLID hands out the ens table, which maps
 * code pages to values under the name CLID. Every value stored in ansis is also a key of ens, so a
 * result from GetANSICodePage for any listed key can be looked up in that table.
 */
using System.Collections.Generic;

namespace WordToCHM
{
    internal class Encoding2CLID
    {
        /// <summary>
        /// Keyed by code page. Several entries (1200, 1201, 12000, 12001, 65000, 65001) store 0, so
        /// a caller reading 0 gets a real entry, not a sign that the key is absent.
        /// </summary>
        static Dictionary<int, int> ens = null;
        /// <summary>
        /// Keyed by code page; each value is the code page GetANSICodePage returns for that key.
        /// </summary>
        static Dictionary<int, int> ansis = null;
        /// <summary>
        /// Runs once, before the first use of either static method, so both fields are filled by
        /// the time any caller reads them. Dictionary.Add throws on a duplicate key, so a repeated
        /// key added here would make the type initializer fail and every later use of the class
        /// would throw.
        /// </summary>
        static Encoding2CLID()
        {
            // Many source pages share one target, so the table is many-to-one: for example 866,
            // 28595, 20866, 21866 and 10007 all give 1251.
            ansis = new Dictionary<int, int>();
            ansis.Add(20000, 950);
            ansis.Add(20001, 950);
            ansis.Add(20002, 950);
            ansis.Add(20003, 950);
            ansis.Add(20004, 950);
            ansis.Add(20005, 950);
            ansis.Add(52936, 936);
            ansis.Add(20949, 949);
            ansis.Add(51949, 949);
            ansis.Add(50225, 949);
            ansis.Add(1361, 949);
            ansis.Add(51932, 932);
            ansis.Add(20932, 932);
            ansis.Add(50220, 932);
            ansis.Add(50222, 932);
            ansis.Add(50221, 932);
            ansis.Add(866, 1251);
            ansis.Add(28595, 1251);
            ansis.Add(20866, 1251);
            ansis.Add(21866, 1251);
            ansis.Add(10007, 1251);
            ansis.Add(857, 1254);
            ansis.Add(28599, 1254);
            ansis.Add(10081, 1254);
            ansis.Add(850, 1252);
            ansis.Add(20105, 1252);
            ansis.Add(28591, 1252);
            ansis.Add(10000, 1252);
            ansis.Add(862, 1255);
            ansis.Add(38598, 1255);
            ansis.Add(28598, 1255);
            ansis.Add(10005, 1255);
            ansis.Add(737, 1253);
            ansis.Add(28597, 1253);
            ansis.Add(10006, 1253);
            ansis.Add(869, 1253);
            ansis.Add(852, 1250);
            ansis.Add(28592, 1250);
            ansis.Add(10029, 1250);
            ansis.Add(775, 1257);
            ansis.Add(28594, 1257);
            ansis.Add(28603, 1257);
            ansis.Add(865, 1252);
            ansis.Add(861, 1252);
            ansis.Add(10079, 1252);
            ansis.Add(864, 1256);
            ansis.Add(708, 1256);
            ansis.Add(720, 1256);
            ansis.Add(28596, 1256);
            ansis.Add(10004, 1256);
            ansis.Add(20285, 1252);
            ansis.Add(20420, 1256);
            ansis.Add(20871, 1252);
            ansis.Add(1149, 1252);
            ansis.Add(20833, 949);
            ansis.Add(20277, 1252);
            ansis.Add(1142, 1252);
            ansis.Add(20273, 1252);
            ansis.Add(1141, 1252);
            ansis.Add(870, 1252);
            ansis.Add(20297, 1252);
            ansis.Add(1147, 1252);
            ansis.Add(20278, 1252);
            ansis.Add(1143, 1252);
            ansis.Add(500, 1252);
            ansis.Add(1148, 1252);
            ansis.Add(37, 1252);
            ansis.Add(1140, 1252);
            ansis.Add(20290, 932);
            ansis.Add(20838, 874);
            ansis.Add(1026, 1254);
            ansis.Add(20905, 1254);
            ansis.Add(20284, 1252);
            ansis.Add(1145, 1252);
            ansis.Add(20880, 1251);
            ansis.Add(21025, 1251);
            ansis.Add(20424, 1255);
            ansis.Add(20423, 1253);
            ansis.Add(875, 1253);
            ansis.Add(20280, 1252);
            ansis.Add(1144, 1252);
            ansis.Add(1146, 1252);
            ansis.Add(1047, 1252);
            ansis.Add(20924, 1252);
            ansis.Add(10021, 874);
            ansis.Add(10017, 1251);
            ansis.Add(858, 1252);
            ansis.Add(437, 1252);
            ansis.Add(855, 1251);
            ansis.Add(20261, 1252);
            ansis.Add(10082, 1250);
            ansis.Add(28593, 1252);
            ansis.Add(28605, 1252);
            ansis.Add(10010, 1250);
            ansis.Add(20108, 1252);
            ansis.Add(29001, 1252);
            ansis.Add(860, 1252);
            ansis.Add(20107, 1252);
            ansis.Add(20106, 1252);
            ansis.Add(863, 1252);
            ansis.Add(20127, 1252);

            // Some keys here give a different value than their ansis target does. For example,
            // 52936 maps directly to 4100, but GetANSICodePage(52936) returns 936 and 936 maps to
            // 2052. The outcome therefore depends on whether a caller converts the code page
            // before looking it up.
            ens = new Dictionary<int, int>();
            ens.Add(874, 1054);
            ens.Add(932, 1041);
            ens.Add(936, 2052);
            ens.Add(949, 1042);
            ens.Add(950, 1028);
            ens.Add(1250, 1048);
            ens.Add(1251, 1049);
            ens.Add(1252, 1033);
            ens.Add(1253, 1032);
            ens.Add(1254, 1055);
            ens.Add(1255, 1037);
            ens.Add(1256, 1025);
            ens.Add(1257, 1061);
            ens.Add(1258, 1066);
            ens.Add(10000, 1033);
            ens.Add(10001, 1041);
            ens.Add(10002, 1028);
            ens.Add(10003, 1042);
            ens.Add(10004, 1042);
            ens.Add(10005, 1042);
            ens.Add(10006, 1032);
            ens.Add(10007, 1049);
            ens.Add(10008, 2052);
            ens.Add(10017, 1058);
            ens.Add(10021, 1054);
            ens.Add(10029, 1048);
            ens.Add(10079, 1039);
            ens.Add(10081, 1055);
            ens.Add(10082, 1050);
            ens.Add(37, 1033);
            ens.Add(437, 1033);
            ens.Add(500, 1033);
            ens.Add(708, 1025);
            ens.Add(720, 1025);
            ens.Add(737, 1032);
            ens.Add(775, 1061);
            ens.Add(850, 1033);
            ens.Add(852, 1048);
            ens.Add(855, 1049);
            ens.Add(857, 1055);
            ens.Add(858, 1033);
            ens.Add(860, 2070);
            ens.Add(861, 1039);
            ens.Add(862, 1037);
            ens.Add(863, 3084);
            ens.Add(864, 1025);
            ens.Add(865, 1033);
            ens.Add(866, 1049);
            ens.Add(869, 1032);
            ens.Add(870, 1033);
            ens.Add(875, 1032);
            ens.Add(1026, 1055);
            ens.Add(1047, 1033);
            ens.Add(1140, 1033);
            ens.Add(1141, 1031);
            ens.Add(1142, 1030);
            ens.Add(1143, 2077);
            ens.Add(1144, 1040);
            ens.Add(1145, 3082);
            ens.Add(1146, 2057);
            ens.Add(1147, 1036);
            ens.Add(1148, 2057);
            ens.Add(1149, 1039);
            // Unlike most keys, these are absent from ansis, so GetANSICodePage returns them
            // unchanged. Looking the result up here then yields 0.
            ens.Add(1200, 0);
            ens.Add(1201, 0);
            ens.Add(1361, 1042);
            ens.Add(10010, 1048);
            ens.Add(12000, 0);
            ens.Add(12001, 0);
            ens.Add(20000, 1028);
            ens.Add(20001, 1028);
            ens.Add(20002, 1028);
            ens.Add(20003, 1028);
            ens.Add(20004, 1028);
            ens.Add(20005, 1028);
            ens.Add(20105, 1033);
            ens.Add(20106, 1031);
            ens.Add(20107, 1053);
            ens.Add(20108, 1044);
            ens.Add(20127, 1033);
            ens.Add(20261, 1033);
            ens.Add(20269, 1033);
            ens.Add(20273, 1031);
            ens.Add(20277, 1030);
            ens.Add(20278, 2077);
            ens.Add(20280, 1040);
            ens.Add(20284, 3082);
            ens.Add(20285, 1033);
            ens.Add(20290, 1041);
            ens.Add(20297, 1036);
            ens.Add(20420, 1025);
            ens.Add(20423, 1032);
            ens.Add(20424, 1037);
            ens.Add(20833, 1042);
            ens.Add(20838, 1054);
            ens.Add(20866, 1049);
            ens.Add(20871, 1039);
            ens.Add(20880, 1049);
            ens.Add(20905, 1055);
            ens.Add(20924, 2141);
            ens.Add(20932, 1041);
            ens.Add(20936, 2052);
            ens.Add(20949, 1042);
            ens.Add(21025, 1026);
            ens.Add(21866, 1049);
            ens.Add(28591, 1033);
            ens.Add(28592, 1048);
            ens.Add(28593, 1033);
            ens.Add(28594, 1061);
            ens.Add(28595, 1049);
            ens.Add(28596, 1025);
            ens.Add(28597, 1032);
            ens.Add(28598, 1037);
            ens.Add(28599, 1055);
            ens.Add(28603, 1061);
            ens.Add(28605, 1033);
            ens.Add(29001, 1033);
            ens.Add(38598, 1037);
            ens.Add(50220, 1041);
            ens.Add(50221, 1041);
            ens.Add(50222, 1041);
            ens.Add(50225, 1042);
            ens.Add(50227, 2052);
            ens.Add(51932, 1041);
            ens.Add(51936, 2052);
            ens.Add(51949, 1042);
            ens.Add(52936, 4100);
            ens.Add(54936, 2052);
            ens.Add(57002, 1103);
            ens.Add(57003, 1093);
            ens.Add(57004, 1097);
            ens.Add(57005, 1098);
            ens.Add(57006, 1101);
            ens.Add(57007, 1196);
            ens.Add(57008, 1099);
            ens.Add(57009, 1100);
            ens.Add(57010, 1095);
            ens.Add(57011, 1094);
            ens.Add(65000, 0);
            ens.Add(65001, 0);
        }
        /// <summary>
        /// Returns the shared static instance, not a copy, so any Add or Remove a caller performs
        /// on it changes the table for every later caller.
        /// </summary>
        public static Dictionary<int, int> GetEncoding2CLID()
        {
            return ens;
        }

        /// <summary>
        /// Never throws for an unknown value. Zero, negative numbers and pages such as 1252 that
        /// are not keys in ansis all come back as passed. A listed page like 857 comes back as
        /// 1254.
        /// </summary>
        public static int GetANSICodePage(int codePage)
        {
            // Uses ContainsKey before the indexer, because the indexer alone would throw
            // KeyNotFoundException for a page that is not in the table.
            if (ansis.ContainsKey(codePage))
                return ansis[codePage];
            else
                return codePage;
        }
    }
}
