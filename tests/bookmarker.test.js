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
