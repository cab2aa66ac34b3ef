// Переключение закладок элемента Bookmarker в браузере
var Bookmark =
{
    // меняет местами класс заголовка и его toggledClass
    Toggle: function (title)
    {
        var toggledClass = title.getAttribute('toggledClass') || '';
        title.setAttribute('toggledClass', title.className);
        title.className = toggledClass;
    },

    Click: function (title, hiddenFieldId)
    {
        var field = document.getElementById(hiddenFieldId);
        var name = title.getAttribute('name');
        var index = title.getAttribute('b');
        // выбранная закладка не переключается
        if (field.value == index)
            return;
        var titles = document.getElementsByName(name);
        for (var i = 0; i < titles.length; i++)
        {
            if (titles[i].getAttribute('b') == field.value)
                Bookmark.Toggle(titles[i]);
        }
        var panel = document.getElementById(name + 'C' + field.value);
        if (panel)
            panel.style.display = 'none';
        Bookmark.Toggle(title);
        document.getElementById(name + 'C' + index).style.display = '';
        field.value = index;
    }
};
