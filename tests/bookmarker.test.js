// Tests of the Bookmarker control, served by tests/run on 127.0.0.1:8081 (the example and tests/pages).
const { test } = require('node:test');
const assert = require('node:assert');
const { JSDOM } = require('jsdom');

const site = 'http://127.0.0.1:8081/';

async function load(path, options)
{
    const response = await fetch(site + path, options);
    return { status: response.status, html: await response.text() };
}

async function page(path, options)
{
    const { status, html } = await load(path, options);
    assert.strictEqual(status, 200, html);
    return new JSDOM(html).window.document;
}

// panels of the Bookmarker "Tabs" that are shown
function shown(doc)
{
    return [...doc.querySelectorAll('div[id^="TabsC"]')].filter(d => d.style.display != 'none').map(d => d.id);
}

test('clicking a title switches the panel, the classes and the hidden field in the browser', async () =>
{
    const dom = await JSDOM.fromURL(site, { runScripts: 'dangerously', resources: 'usable' });
    await new Promise(resolve => dom.window.addEventListener('load', resolve));
    const doc = dom.window.document;
    const title = b => doc.querySelector(`[name="Tabs"][b="${b}"]`);
    const state = () => [shown(doc), title(1).className, title(1).getAttribute('toggledClass'),
        title(2).className, title(2).getAttribute('toggledClass'), doc.getElementById('__BOOKMARKERTabs').value];
    assert.deepStrictEqual(state(), [['TabsC1'], 'active', 'inactive', 'inactive', 'active', '1']);
    title(2).click();
    assert.deepStrictEqual(state(), [['TabsC2'], 'inactive', 'active', 'active', 'inactive', '2']);
    title(2).click();
    assert.deepStrictEqual(state(), [['TabsC2'], 'inactive', 'active', 'active', 'inactive', '2']);
    dom.window.close();
});

test('selection on the server picks the panel and SelectedItem', async () =>
{
    for (const [query, panel, text] of [['', 'TabsC1', 'B'], ['?case=code', 'TabsC2', 'C'], ['?case=item', 'TabsC0', 'A']])
    {
        const doc = await page('Selection.aspx' + query);
        assert.deepStrictEqual([shown(doc), doc.getElementById('Selected').textContent], [[panel], text], query);
    }
});

test('a wrong selection throws its own exception and message', async () =>
{
    for (const [query, message] of [
        ['small', 'ArgumentOutOfRangeException]: Индекс выбранной закладки не может быть меньше -1.'],
        ['large', 'ArgumentOutOfRangeException]: Индекс выбранной закладки превышает индекс последней закладки.'],
        ['missing', 'HttpException]: Закладка не найдена в коллекции закладок.']])
    {
        const { status, html } = await load('Selection.aspx?case=' + query);
        assert.strictEqual(status, 500);
        assert.ok(html.includes(message), html);
    }
});

// a title as "tag text class/toggledClass", a panel as "id display", a template by its text
function part(element)
{
    if (element.hasAttribute('b'))
        return `${element.tagName} ${element.textContent} ${element.className}/${element.getAttribute('toggledClass')}`;
    return element.tagName == 'DIV' ? `${element.id} ${element.style.display}` : element.textContent;
}

const strip = ['header', 'SPAN A off/on', '|', 'SPAN B on/off', '|', 'A C off/on', '|', 'SPAN D off/on', 'footer'];
const panels = ['TabsC0 none', 'TabsC1 ', 'TabsC3 none', 'TabsC4 none'];

test('the strip renders in item order with its templates, classes and only the selected panel', async () =>
{
    const doc = await page('Render.aspx');
    assert.deepStrictEqual([...doc.getElementById('Tabs').children].map(part), [...strip, ...panels]);
    const ids = [...doc.querySelectorAll('[id]')].map(e => e.id);
    assert.deepStrictEqual(ids, [...new Set(ids)]);
    assert.strictEqual(doc.getElementById('__BOOKMARKERTabs').value, '1');
});

test('AssociatedControlId places the strip after the content of that control, or names the missing one', async () =>
{
    const doc = await page('Render.aspx?assoc=Strip');
    assert.deepStrictEqual([...doc.getElementById('Strip').children].map(part), ['own', ...strip]);
    assert.deepStrictEqual([...doc.getElementById('Tabs').children].map(part), panels);
    const { status, html } = await load('Render.aspx?assoc=Nothing');
    assert.strictEqual(status, 500);
    assert.ok(html.includes('ArgumentException]: Элемент управления &#39;Nothing&#39; не найден на странице.'), html);
});

test('a postback keeps the tab chosen in the hidden field', async () =>
{
    // posts the form of doc with the hidden field set to index, and checks the selected tab
    async function post(doc, index, selected)
    {
        const form = new URLSearchParams(new doc.defaultView.FormData(doc.forms[0]));
        form.set('__BOOKMARKERTabs', index);
        form.set('Post', 'Post');
        const next = await page('Default.aspx', { method: 'POST', body: form });
        const title = next.querySelector(`[name="Tabs"][b="${selected}"]`);
        assert.deepStrictEqual([shown(next), title.className, title.getAttribute('toggledClass')],
            [['TabsC' + selected], 'active', 'inactive'], index);
        return next;
    }
    await post(await post(await page(''), 2, 2), 0, 0);
    await post(await page(''), 'x', 1);
    // with no tab selected before the items existed
    const doc = await page('Render.aspx?index=-1');
    const form = new URLSearchParams(new doc.defaultView.FormData(doc.forms[0]));
    form.set('__BOOKMARKERTabs', 3);
    assert.deepStrictEqual(shown(await page('Render.aspx?index=-1', { method: 'POST', body: form })), ['TabsC3']);
});
