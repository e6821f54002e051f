// Stand-in for Unity UI Extensions (UnityEngine.UI.Extensions): UICircle keeps its fill percent; ScrollSnap keeps the
// current page and raises onPageChange when ChangePage moves to another page (no layout, no dragging).
using System;
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class UICircle : MonoBehaviour
    {
        public int fillPercent;
    }

    public class ScrollSnap : MonoBehaviour
    {
        public delegate void PageSnapChange(int page);
        public event PageSnapChange onPageChange;

        public int CurrentPage { get; private set; }

        public void ChangePage(int page)
        {
            if (page == CurrentPage) return;
            CurrentPage = page;
            if (onPageChange != null) onPageChange(page);
        }
    }
}
