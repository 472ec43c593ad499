// Stand-in for the LoopScrollRect scroll list (UnityEngine.UI.LoopScrollRect with the project's typed controller): one cell per item, cloned from a template under the content, filled by the refresh handler.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>Typed item list of a LoopScrollRect (what GetController&lt;T&gt;() returns).</summary>
    public class LoopScrollController<T> : LoopScrollRect.IDataSource
    {
        private List<T> m_Items = new List<T>();

        public int Count => m_Items.Count;

        /// <summary>Replaces the items. The cells change on the next RefillCells/RefreshCells.</summary>
        public void Set(List<T> items)
        {
            m_Items = items ?? new List<T>();
        }

        void LoopScrollRect.IDataSource.Provide(GameObject cell, int index, Delegate handler)
        {
            if (handler is Action<GameObject, T> typed)
            {
                typed(cell, m_Items[index]);
            }
            else
            {
                Debug.LogError("LoopScrollRect: refresh handler " + handler.GetType() + " does not take items of type " + typeof(T));
            }
        }
    }

    /// <summary>A scroll list that shows one cell per item of its controller. Each cell is a clone of
    /// cellPrefab (the template, kept inactive) made active under content and named "Cell{index}"; the refresh
    /// handler fills it with its item. Nothing is virtualised: every item has a cell.</summary>
    public class LoopScrollRect : ScrollRect
    {
        public interface IDataSource
        {
            int Count { get; }
            void Provide(GameObject cell, int index, Delegate handler);
        }

        /// <summary>Template of a cell (a scene's prefab reference). When none is set, the child "cellPrefab"
        /// (found or made, empty). It is kept inactive; cells are its active clones.</summary>
        public GameObject cellPrefab;

        private Delegate m_RefreshHandler;
        private IDataSource m_DataSource;
        private readonly List<GameObject> m_Cells = new List<GameObject>();

        /// <summary>The cells in item order (active ones carry items 0..totalCount-1).</summary>
        public IReadOnlyList<GameObject> cells => m_Cells;

        /// <summary>Number of items in the controller.</summary>
        public int totalCount => m_DataSource != null ? m_DataSource.Count : 0;

        /// <summary>The handler called with a cell and its item each time a cell is filled.</summary>
        public void SetRefreshHandler<T>(Action<GameObject, T> handler)
        {
            m_RefreshHandler = handler;
        }

        /// <summary>The controller for items of type T (made on first use; a controller of another item type is
        /// replaced).</summary>
        public LoopScrollController<T> GetController<T>()
        {
            if (m_DataSource is LoopScrollController<T> existing) return existing;
            var controller = new LoopScrollController<T>();
            m_DataSource = controller;
            return controller;
        }

        protected override void Awake()
        {
            base.Awake();
            HideTemplate();
        }

        private void HideTemplate()
        {
            if (cellPrefab == null) cellPrefab = UIChildren.FindOrCreate(transform, "cellPrefab").gameObject;
            if (cellPrefab.activeSelf && !m_Cells.Contains(cellPrefab)) cellPrefab.SetActive(false);
        }

        private GameObject MakeCell(int index)
        {
            HideTemplate();
            var cell = Object.Instantiate(cellPrefab, content, false);
            cell.name = "Cell" + index;
            return cell;
        }

        /// <summary>Rebuilds the list: every cell goes back to the pool (deactivated), then one active cell per
        /// item is taken from it (or cloned) in order and filled by the handler. Nothing scrolls here, so startItem
        /// changes nothing.</summary>
        public void RefillCells(int startItem = 0)
        {
            m_Cells.RemoveAll(c => c == null);
            foreach (var cell in m_Cells)
            {
                if (cell.activeSelf) cell.SetActive(false);
            }
            Fill(totalCount);
        }

        /// <summary>Fills the shown cells again with their items (e.g. after the item list or a selection
        /// changed); cells are added for new items and removed for items gone.</summary>
        public void RefreshCells(bool keepPosition = false)
        {
            m_Cells.RemoveAll(c => c == null);
            Fill(totalCount);
        }

        private void Fill(int count)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject cell;
                if (i < m_Cells.Count)
                {
                    cell = m_Cells[i];
                }
                else
                {
                    cell = MakeCell(i);
                    m_Cells.Add(cell);
                }
                if (!cell.activeSelf) cell.SetActive(true);
                if (m_RefreshHandler != null) m_DataSource.Provide(cell, i, m_RefreshHandler);
            }
            for (int i = m_Cells.Count - 1; i >= count; i--)
            {
                var extra = m_Cells[i];
                m_Cells.RemoveAt(i);
                if (extra.activeSelf) extra.SetActive(false);
                Object.Destroy(extra);
            }
        }
    }
}
