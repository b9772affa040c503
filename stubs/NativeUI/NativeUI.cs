// Stand-in for the NativeUI menu library, which no registry here serves. It holds only the members
// that the script calls: a visible menu is drawn as text on the console and worked with the keys
// held in the stand-in game that frame.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GTA;

namespace NativeUI
{
    public delegate void ItemSelectEvent(UIMenu sender, UIMenuItem selectedItem, int index);

    public class MenuPool
    {
        private readonly List<UIMenu> _menus = new List<UIMenu>();

        /// <summary>
        /// Adds a menu; one already in the pool is not added again.
        /// </summary>
        public void Add(UIMenu menu)
        {
            if (!_menus.Contains(menu))
                _menus.Add(menu);
        }

        /// <summary>
        /// Works and then draws each visible menu; called once a frame.
        /// </summary>
        public void ProcessMenus()
        {
            foreach (UIMenu menu in _menus)
            {
                if (!menu.Visible)
                    continue;
                menu.ProcessControl();
                if (menu.Visible)
                    menu.Draw();
            }
        }
    }

    public class UIMenu
    {
        private readonly string _title;
        private readonly string _subtitle;
        private readonly List<UIMenuItem> _items = new List<UIMenuItem>();
        private int _currentIndex;

        public UIMenu(string title, string subtitle)
        {
            _title = title;
            _subtitle = subtitle;
        }

        public event ItemSelectEvent OnItemSelect;

        public bool Visible { get; set; }

        public void AddItem(UIMenuItem item)
        {
            _items.Add(item);
        }

        internal void ProcessControl()
        {
            if (Game.IsKeyPressed(Keys.Back) || Game.IsKeyPressed(Keys.Escape))
            {
                Visible = false;
            }
            else if (_items.Count > 0 && Game.IsKeyPressed(Keys.Up))
            {
                _currentIndex = (_currentIndex + _items.Count - 1) % _items.Count;
            }
            else if (_items.Count > 0 && Game.IsKeyPressed(Keys.Down))
            {
                _currentIndex = (_currentIndex + 1) % _items.Count;
            }
            else if (_items.Count > 0 && Game.IsKeyPressed(Keys.Enter))
            {
                OnItemSelect?.Invoke(this, _items[_currentIndex], _currentIndex);
            }
        }

        internal void Draw()
        {
            Console.WriteLine("+- " + _title + " -+");
            Console.WriteLine("   " + _subtitle);
            for (int i = 0; i < _items.Count; i++)
                Console.WriteLine((i == _currentIndex ? " > " : "   ") + _items[i].Text);
        }
    }

    public class UIMenuItem
    {
        public UIMenuItem(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}
