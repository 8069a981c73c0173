using System;
using System.Collections.Generic;

namespace Custom.Fiscal.RUSProtocolAPI.Comunication
{
    public static class MyExtensions
    {
        /// <summary>
        /// Ricerca la sottolista specificata all'interno di una lista e ritorna
        /// il suo indice.
        /// </summary>
        /// <typeparam name="T">Tipo della lista e della sottolista.</typeparam>
        /// <param name="list">La lista all'interno della quale cercare.</param>
        /// <param name="start">Il punto di partenza.</param>
        /// <param name="sublist">La sottolista da cercare.</param>
        /// <returns>L'indice dell'elemento trovato, se non trovato
        /// ritorna -1.</returns>
        public static Int32 SubListIndex<T>(
                                this IList<T> list,
                                Int32 start,
                                IList<T> sublist)
        {
            // The last start position tried is list.Count - sublist.Count, so the inner comparison
            // never indexes past the end. An empty sublist matches at start when start is not past
            // the end of the list.
            for (int listStart = start; listStart < list.Count - sublist.Count + 1; listStart++)
            {
                int index;
                for (index = 0; index < sublist.Count; index++)
                {
                    // Comparison uses Equals on the sublist element, so a null element in sublist
                    // throws.
                    if (!sublist[index].Equals(list[listStart + index]))
                    {
                        break;
                    }
                }
                // The index reaches sublist.Count only when no element differed.
                if (index == sublist.Count)
                {
                    return listStart;
                }
            }

            return -1;
        }
    }
}
